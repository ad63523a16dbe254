public class GameController : Singleton<GameController>
{
	// May be unset; callers check it before use.
	public SoundController soundController;
}
