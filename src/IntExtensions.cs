/// <summary>
/// Modulo that returns a value in 0..modBy-1 even for negative input, by adding modBy until
/// non-negative: -1 with 5 gives 4.
/// </summary>
public static class IntExtensions {
	public static int CustomModulo(this int toMod, int modBy) {
		if (modBy <= 0)
			throw new System.ArgumentException("This method does not accept negative value for the number used to do modulus.", "modBy");

		// .NETの%だと負の数が与えられた時に負を返すが、正を返したいので。
		while (toMod < 0)
			toMod += modBy;
		return toMod % modBy;
	}
}
