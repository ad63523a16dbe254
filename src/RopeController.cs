public static class RopeController
{
	// True from the rope's creation until the flight along it ends.
	public static bool isRopeCreated;
}
