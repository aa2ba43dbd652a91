using System;
using UnityEngine;

namespace RunEdit
{
    // Asks the name of a new tile, made in the given segment or else in the workspace.
    public class CreateTileDialog : NameDialog
    {
        public RESegmentInstance SegmentToAddTo;

        public CreateTileDialog() : base("New Tile", "Create")
        {
        }

        protected override void OnNameChosen(string name)
        {
            if (SegmentToAddTo != null)
            {
                m_MainInstance.CreateNewTileInSegment(SegmentToAddTo, name);
            }
            else
            {
                m_MainInstance.CreateNewTileInWorkspace(name);
            }
        }
    }
}
