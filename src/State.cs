/// <summary>
/// The two flight states; FlyingManager moves its object only while Flying.
/// </summary>
public enum State
{
	Idle,
	Flying
}
