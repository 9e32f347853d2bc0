/// <summary>
/// The seeded generator of the bonus pickups in seeded games.
/// </summary>
[System.Serializable]
public class bonux_LGC : LGC
{
}
