using Xunit;

namespace Game.Tests
{
	public class BattleTests
	{
		// Life, damage and turn counts are kept in the shielded numbers: masked in memory, and the
		// same value back out through every conversion and step.
		[Fact]
		public void ShieldedNumbersGiveBackTheirValues()
		{
			UnityEngine.EngineLoop.Reset();
			shielded_int life = 1000;
			life = (shielded_int)((int)life - 1001);
			life++;
			Assert.Equal(0, (int)life);
			Assert.Equal(0, (int)default(shielded_int));

			shielded_long big = long.MinValue;
			big--;
			Assert.Equal(long.MaxValue, (long)big);

			shielded_float rate = 1.5f;
			Assert.Equal(3f, (float)rate * 2f);
			Assert.True(new shielded_int(7).Equals((object)new shielded_long(7)));
		}
	}
}
