/*
 * Editor window that lists master segments with a name filter and a Test toggle on each row. Its
 * buttons add the selected segment to the workspace or delete it. Search, selection, add and
 * delete are queued as closures on m_MainInstance.PendingGUIOperations instead of being applied
 * inside the draw call. Open and OnRequiresRefresh reload the cached list and clear the selection.
 * OnDeleteResponse from REDataStore removes a deleted selected segment from the search results.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace RunEdit
{
    public class SegmentExplorerWindow : BaseWindow
    {
        /// <summary>
        /// Filtered results, rebuilt only when the term changes to a non-empty value and shown only
        /// while m_SearchTerm is non-empty.
        /// </summary>
        private List<RESegmentInstance> m_SearchList = new List<RESegmentInstance>();
        private RESegmentInstance m_SelectedSegment = null;
        /// <summary>
        /// Snapshot from GetMasterSegmentList. It stays null until Open runs, so Open must come
        /// before the first draw.
        /// </summary>
        private List<RESegmentInstance> m_CachedMasterSegments = null;
        private string m_SearchTerm = String.Empty;

        public SegmentExplorerWindow() : base()
        {
            m_WindowName = "Segment Explorer";
            m_WindowRect = new Rect(RESettings.ToolboxWidth, Screen.height - RESettings.ExplorerHeight, RESettings.ExplorerWidth, RESettings.ExplorerHeight);
            m_DragAreaRect = new Rect(0, 0, 245.0f, 28.0f);
            UpdateCloseButtonRect();

            // Subscribed once per window instance, so deletes requested from anywhere reach this
            // window's search list.
            REDataStore.Instance.OnDeleteResponse += new Action<string, bool>(OnDeleteResponse);
        }

        public override void Open()
        {
            m_CachedMasterSegments = m_MainInstance.GetMasterSegmentList();

            m_SelectedSegment = null;

            base.Open();
        }

        protected override void OnRequiresRefresh()
        {
            m_CachedMasterSegments = m_MainInstance.GetMasterSegmentList();
            m_SelectedSegment = null;
        }


        protected override void _DrawWindow(int index)
        {
            base._DrawWindow(index);

            GUILayout.BeginHorizontal();
            {
                REUtility.Label("Search:");
                string tempSearch = GUILayout.TextArea(m_SearchTerm, GUILayout.Width(200.0f));
                // Only a changed term queues work. The lambda captures tempSearch, so the text
                // typed this frame is applied when the queue runs, not mid-layout, where changing
                // the list would alter the control count between IMGUI passes.
                if (tempSearch != m_SearchTerm)
                {
                    m_MainInstance.PendingGUIOperations.Add(() =>
                            {
                                m_SearchTerm = tempSearch;

                                // An emptied field skips the rebuild and leaves the old results,
                                // since the draw below switches to the full master list. Matching
                                // is case-sensitive, so the term "Park" finds "Park_A" but not
                                // "park_a".
                                if (m_SearchTerm != String.Empty)
                                {
                                    m_SearchList.Clear();

                                    for (int i = 0; i < m_CachedMasterSegments.Count; ++i)
                                    {
                                        if (m_CachedMasterSegments[i]._GetHeirarchyName().Contains(m_SearchTerm))
                                        {
                                            m_SearchList.Add(m_CachedMasterSegments[i]);
                                        }
                                    }
                                }
                            });
                }
            }
            GUILayout.EndHorizontal();

            m_ScrollVector = GUILayout.BeginScrollView(m_ScrollVector, GUI.skin.box);
            {
                if (m_SearchTerm == String.Empty)
                {
                    DrawSegmentExplorerSegmentList(m_CachedMasterSegments);
                }
                else
                {
                    DrawSegmentExplorerSegmentList(m_SearchList);
                }
            }
            GUILayout.EndScrollView();
            // Rect of the scroll view just drawn; the row click handlers test the mouse against
            // it.
            m_ScrollViewRect = GUILayoutUtility.GetLastRect();

            if (GUILayout.Button("Add To Workspace"))
            {
                // Checked at click time, but the closure reads m_SelectedSegment again when it
                // runs, so it adds whatever is selected then.
                if(m_SelectedSegment != null)
                {
                    m_MainInstance.PendingGUIOperations.Add(() => 
                            { 
                                m_MainInstance.AddToWorkspace(m_SelectedSegment);
                            });            
                }
            }

            if (GUILayout.Button("Delete", RESettings.ButtonRedStyle))
            {
                if (m_SelectedSegment != null)
                {
                    if (m_SelectedSegment != null)
                    {
                        m_MainInstance.PendingGUIOperations.Add(() => 
                                { 
                                    // False is the isTile flag, and OnDeleteResponse here only
                                    // reacts to responses whose isTile is false.
                                    REDataStore.Instance.Delete(m_SelectedSegment.Name, false);
                                });            
                    }
                }
            }
        }

        private void DrawSegmentExplorerSegmentList(List<RESegmentInstance> list)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                GUILayout.BeginHorizontal();
                {
                    // The toggle writes straight into the segment on every draw, bypassing the
                    // pending queue.
                    list[i].ShouldTest = GUILayout.Toggle(list[i].ShouldTest, " Test");                   

                    if (m_SelectedSegment == list[i])
                    {
                        REUtility.Label(list[i]._GetHeirarchyName(), RESettings.LabelSelectedStyle);
                    }
                    else
                    {
                        REUtility.Label(list[i]._GetHeirarchyName());
                    }
                }
                GUILayout.EndHorizontal();

                // Copy of i, because a C# for loop shares one variable across iterations; without
                // it every closure would see the final count and index past the end.
                int j = i;
                REUtility.CheckLastGUIObjectMouseDown(
                        () =>
                        {
                            m_MainInstance.PendingGUIOperations.Add(
                                    () =>
                                    {
                                        // Selection is taken only when the mouse lies inside the
                                        // scroll view rect, so rows scrolled out of the viewport
                                        // can't be picked.
                                        if (m_ScrollViewRect.Contains(m_CurrentMousePos))
                                        {
                                            m_SelectedSegment = list[j];
                                        }
                                    });
                        });
            }
        }

        private void OnDeleteResponse(string name, bool isTile)
        {
            // Only a segment delete whose name matches the selection prunes m_SearchList; the
            // selection and m_CachedMasterSegments are left unchanged.
            if (!isTile && m_SelectedSegment != null && m_SelectedSegment.Name == name)
            {
                m_SearchList.Remove(m_SelectedSegment);
            }
        }
    }
}
