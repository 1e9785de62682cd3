// The start: boots the game on the stand-ins. (Filled in by its own issue.)
static class Program
{
	static void Main()
	{
	}
}
