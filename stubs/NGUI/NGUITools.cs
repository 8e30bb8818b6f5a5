// Stand-in for NGUI's NGUITools: helpers over the engine's objects. Filled by the screens part.
public static class NGUITools
{
}
