using System;
using UnityEngine;

namespace RunEdit
{
    // Asks the name of a new segment, made in the workspace.
    public class CreateSegmentDialog : NameDialog
    {
        public CreateSegmentDialog() : base("New Segment", "Create")
        {
        }

        protected override void OnNameChosen(string name)
        {
            m_MainInstance.CreateNewSegmentInWorkspace(name);
        }
    }
}
