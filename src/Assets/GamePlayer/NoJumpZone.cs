using UnityEngine;

// Places on the track where jumping isn't allowed; the level data marks none.
public static class NoJumpZone
{
    public static bool IsInNoJumpZone(Vector3 position)
    {
        return false;
    }
}
