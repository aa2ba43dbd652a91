/*
 * Editor window that lists master tiles by name with a search filter. Its buttons add the selected
 * tile to the workspace or to the current segment, or delete it. Every state change from a click
 * or edit is queued as a closure on m_MainInstance.PendingGUIOperations, so _DrawWindow only reads
 * state while laying out. Open and OnRequiresRefresh reload the cached tile list and clear the
 * selection, and OnDeleteResponse drops a deleted selected tile from the search results.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace RunEdit
{
    public class TileExplorerWindow : BaseWindow
    {
        /// <summary>
        /// Filtered tiles, rebuilt only when the term changes to a non-empty value and displayed
        /// only while the term is non-empty.
        /// </summary>
        private List<RETileData> m_SearchList = new List<RETileData>();
        private RETileData m_SelectedTile = null;
        /// <summary>
        /// Filled from GetMasterTileList by Open and OnRequiresRefresh; it is null before Open, so
        /// the window must be opened before it draws.
        /// </summary>
        private List<RETileData> m_CachedMasterTiles = null;
        private string m_SearchTerm = String.Empty;

        public TileExplorerWindow() : base()
        {
            m_WindowName = "Tile Explorer";
            m_WindowRect = new Rect(RESettings.ToolboxWidth, Screen.height - RESettings.ExplorerHeight, RESettings.ExplorerWidth, RESettings.ExplorerHeight);
            m_DragAreaRect = new Rect(0, 0, 245.0f, 28.0f);
            UpdateCloseButtonRect();

            // Registered per window instance, so deletes from any source can prune this window's
            // search list.
            REDataStore.Instance.OnDeleteResponse += new Action<string, bool>(OnDeleteResponse);
        }

        public override void Open()
        {
            m_CachedMasterTiles = m_MainInstance.GetMasterTileList();

            m_SelectedTile = null;

            base.Open();
        }


        protected override void _DrawWindow(int index)
        {
            base._DrawWindow(index);

            GUILayout.BeginHorizontal();
            {
                REUtility.Label("Search:");
                string tempSearch = GUILayout.TextArea(m_SearchTerm, GUILayout.Width(200.0f));
                // A new term is applied through the queue, with tempSearch captured by the lambda,
                // so the list isn't swapped while IMGUI is partway through laying out controls.
                if (tempSearch != m_SearchTerm)
                {
                    m_MainInstance.PendingGUIOperations.Add(() =>
                            {
                                m_SearchTerm = tempSearch;

                                // Clearing the field leaves the last results in place, since the
                                // draw falls back to the full master list. Contains is
                                // case-sensitive: the term "Hill" matches "BMX_Tile_Hill" but not
                                // "hill_a".
                                if (m_SearchTerm != String.Empty)
                                {
                                    m_SearchList.Clear();

                                    for (int i = 0; i < m_CachedMasterTiles.Count; ++i)
                                    {
                                        if (m_CachedMasterTiles[i].Name.Contains(m_SearchTerm))
                                        {
                                            m_SearchList.Add(m_CachedMasterTiles[i]);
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
                    DrawTileExplorerTileList(m_CachedMasterTiles);
                }
                else
                {
                    DrawTileExplorerTileList(m_SearchList);
                }
            }
            GUILayout.EndScrollView();
            // Kept so queued row clicks can be ignored when the mouse was outside the visible
            // scroll area.
            m_ScrollViewRect = GUILayoutUtility.GetLastRect();



            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Add To Workspace"))
                {
                    if (m_SelectedTile != null)
                    {
                        // The closure reads m_SelectedTile when the queue runs, not when the
                        // button was pressed.
                        m_MainInstance.PendingGUIOperations.Add(() =>
                                {
                                    m_MainInstance.AddToWorkspace(m_SelectedTile);
                                });

                    }
                }

                // Sends the tile to AddToSegment instead of the workspace; with no selection
                // nothing is queued.
                if (GUILayout.Button("Add To Segment"))
                {
                    if (m_SelectedTile != null)
                    {
                        m_MainInstance.PendingGUIOperations.Add(() =>
                                {
                                    m_MainInstance.AddToSegment(m_SelectedTile);
                                });

                    }
                }
            }
            GUILayout.EndHorizontal();

            if (GUILayout.Button("Delete", RESettings.ButtonRedStyle))
            {
                if (m_SelectedTile != null)
                {
                    m_MainInstance.PendingGUIOperations.Add(() => 
                            { 
                                // True is the isTile flag, matching the isTile check in
                                // OnDeleteResponse here.
                                REDataStore.Instance.Delete(m_SelectedTile.Name, true);
                            });            
                }
            }
        }

        private void DrawTileExplorerTileList(List<RETileData> list)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (m_SelectedTile == list[i])
                {
                    REUtility.Label(list[i].Name, RESettings.LabelSelectedStyle);
                }
                else
                {
                    REUtility.Label(list[i].Name);
                }

                // Per-row copy of the index, since all iterations of the for loop share i and
                // closures would otherwise read its final value.
                int j = i;
                REUtility.CheckLastGUIObjectMouseDown(
                        () =>
                        {
                            m_MainInstance.PendingGUIOperations.Add(
                                    () =>
                                    {
                                        // Rows scrolled outside the viewport can't be selected,
                                        // because the mouse must fall inside the scroll view rect.
                                        if (m_ScrollViewRect.Contains(m_CurrentMousePos))
                                        {
                                            m_SelectedTile = list[j];
                                        }
                                    });
                        });
            }
        }

        private void OnDeleteResponse(string name, bool isTile)
        {
            // Only a tile delete matching the selected name removes it from m_SearchList; the
            // selection and the cached master list are left unchanged.
            if (isTile && m_SelectedTile != null && m_SelectedTile.Name == name)
            {
                m_SearchList.Remove(m_SelectedTile);   
            }
        }
    }
}
