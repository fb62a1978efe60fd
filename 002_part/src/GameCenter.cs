/// <summary>
/// The game's server-side values: what a video gift gives.
/// </summary>
public class GameCenter
{
    private static GameCenter instance;

    public static GameCenter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameCenter();
            }
            return instance;
        }
    }

    public int Video_Gift_Coin = 500;
    public int Video_Gift_Gem = 5;
}
