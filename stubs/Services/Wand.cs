// Stand-in for the native share sheet (Magic.Wand): sharing opens the link.
using UnityEngine;

namespace Magic
{
    public static class Wand
    {
        public static void OpenShare(string url) { Application.OpenURL(url); }
    }
}
