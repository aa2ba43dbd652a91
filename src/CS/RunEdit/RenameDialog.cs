using System;
using UnityEngine;

namespace RunEdit
{
    // Asks a new name for a tile or a segment and has the level store rename it.
    public class RenameDialog : NameDialog
    {
        public bool IsTile;
        public string OriginalName = String.Empty;

        public RenameDialog() : base("Rename", "Rename")
        {
        }

        public override void Open()
        {
            m_Name = OriginalName;
            base.Open();
        }

        protected override void OnNameChosen(string name)
        {
            REDataStore.Instance.Rename(OriginalName, name, IsTile);
        }
    }
}
