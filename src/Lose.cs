/// <summary>
/// Lazily created singleton holding the last failed stage's data; the attempt and NPC rules are Clearance's.
/// </summary>
public class Lose : Clearance
{
    static Lose _instance;

    public static new Lose Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Lose();
            }
            return _instance;
        }
    }
}
