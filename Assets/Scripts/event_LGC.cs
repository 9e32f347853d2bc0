/// <summary>
/// The seeded generator of the events in seeded games.
/// </summary>
[System.Serializable]
public class event_LGC : LGC
{
}
