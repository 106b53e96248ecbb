namespace HouseMod2.SkillStates.House
{
	/// <summary>
	/// The House's source of chance: a System.Random, seedless or seeded, so peers given the same
	/// seed make the same draws.
	/// </summary>
	public class RNGesus : System.Random
	{
		public RNGesus()
		{
		}
		public RNGesus(int seed) : base(seed)
		{
		}
	}
}
