/*
 * Builds the segment pools in AGSegmentManager from a JSON level file. Load forwards to the single
 * component instance, which reads the JSON from a TextAsset under Resources or, in testing mode,
 * from a fixed editor file. Each entry of the Segments array then becomes an AGSegment with its
 * tiles, spawn distances and wait time. Segments are sorted into pools by their location name, and
 * the lists are copied into AGSegmentManager's static arrays. Those arrays are replaced wholesale
 * by the test lists when testing mode has flagged segments for city, park, glider or boost. Every
 * call rebuilds all pools from scratch.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TorriRo.IO;
using SimpleJSON;
using AVExtensions;

public class AVSegmentLoader : MonoBehaviour {


	static AVSegmentLoader m_Instance;
	
    /// <summary>
    /// Registers this component for the static Load; a later Awake replaces the earlier instance.
    /// </summary>
    void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// Does nothing until some instance has run Awake.
    /// </summary>
    public static void Load(string filename)
    {
        if (m_Instance != null)
        {
            m_Instance.LoadNonStatic(filename);
        }
    }

	/// <summary>
	/// filename is a resource path below JSON/LevelData/; in testing mode it is ignored.
	/// </summary>
	private void LoadNonStatic(string filename)
	{

		string jsonContent = string.Empty;

		// Testing mode reads the fixed file name through AVFile instead of the bundled resource.
		if (REMain.IsInTestingMode)
        {
            jsonContent = AVFile.ReadAllText("tempeditorfile_segments.json");
        }
        else
        {
            TextAsset ta = Resources.Load("JSON/LevelData/"+filename) as TextAsset;
            // Resources.Load returns null when no asset exists at the path, and reading text then
            // throws.
            jsonContent = ta.text;
        }

        JSONNode node = JSONNode.Parse(jsonContent);
        
        // One list per spawn pool; the matching test lists only fill in testing mode, for segments
        // marked ShouldTest.
        List<AGSegmentManager.AGSegment> cityNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> parkNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> gliderNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> boostNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> gliderNodesTwo = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> fromParkTransNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> fromCityTransNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> megaRampNodes = new List<AGSegmentManager.AGSegment>();

        List<AGSegmentManager.AGSegment> testCityNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> testParkNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> testGliderNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> testBoostNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> testGliderNodesTwo = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> testFromParkTransNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> testFromCityTransNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> testMegaRampNodes = new List<AGSegmentManager.AGSegment>();

        List<AGSegmentManager.AGSegment> tutorialNodes = new List<AGSegmentManager.AGSegment>();
        List<AGSegmentManager.AGSegment> testTutorialNodes = new List<AGSegmentManager.AGSegment>();

        for (int i = 0; i < node["Segments"].Count; i++) {
        	     AGSegmentManager.AGSegment seg = new AGSegmentManager.AGSegment();
        	     var jsonSegment = node["Segments"][i];


             // A segment with EditorDev true is skipped entirely; any exception while reading the
             // flag counts as false.
             bool editorDev = false;

             try {
                if (jsonSegment["EditorDev"].AsBool) {
                    editorDev = true;
                }
             } catch(Exception) {}
        	     
        	     if (!editorDev) {
	            	var tileArray = new AVTile[jsonSegment["Tiles"].Count];
	        		for (int j = 0; j < jsonSegment["Tiles"].Count; j++)
	        		{
	        			// Tile names are looked up in AVTileLoader's list, and the array keeps the
	        			// order given in the JSON.
	        			tileArray[j] = AVTileLoader.tileList()[jsonSegment["Tiles"][j].Value];
	        		}

            	     seg.Name = jsonSegment["Name"].Value;

                bool test = jsonSegment["ShouldTest"].AsBool;

                // Both distances and the wait time go through FloatForeignCharacterParse on the
                // raw string value.
                float minSpawn = jsonSegment["MinSpawnDistance"].Value.FloatForeignCharacterParse();
                float maxSpawn = jsonSegment["MaxSpawnDistance"].Value.FloatForeignCharacterParse();
            	     float time = jsonSegment["TimeUntilNextAllowed"].Value.FloatForeignCharacterParse();
                
                SegmentSpawnLoc location = GetSpawnLocFromName(jsonSegment["location"].Value);

            	     seg.Definitions = tileArray;
            	     seg.TimeUntilNextAllowed = time;
            	     seg.MinSpawnDistance = minSpawn;
                seg.MaxSpawnDistance = maxSpawn;

                // debug-only stuff
            	     if (REMain.IsInTestingMode  && test) {
                    switch (location) {
                        case SegmentSpawnLoc.Anywhere:
                            testCityNodes.Add(seg);
                            testParkNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.City:
                            testCityNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.Park:
                            testParkNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.Boost:
                            testBoostNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.Glider:
                            testGliderNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.Glider2:
                            testGliderNodesTwo.Add(seg);
                            break;
                        case SegmentSpawnLoc.GliderOrBoost:
                            testBoostNodes.Add(seg);
                            testGliderNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.TransitionFromPark:
                            testFromParkTransNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.TransitionFromCity:
                            testFromCityTransNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.TransitionGeneric:
                            testFromCityTransNodes.Add(seg);
                            testFromParkTransNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.GliderStart:
                            testMegaRampNodes.Add(seg);
                            break;
                        case SegmentSpawnLoc.Tutorial:
                            testTutorialNodes.Add(seg);
                            break;
                    }
                }

                // Composite locations put the same segment instance into several pools: Anywhere
                // into city and park, GliderOrBoost into boost and glider, and TransitionGeneric
                // into both transition lists. GliderStart fills the mega ramp pool. A location
                // with no case here goes into no pool.
                switch (location) {
                    case SegmentSpawnLoc.Anywhere:
                        cityNodes.Add(seg);
                        parkNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.City:
                        cityNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.Park:
                        parkNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.Boost:
                        boostNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.Glider:
                        gliderNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.Glider2:
                        gliderNodesTwo.Add(seg);
                        break;
                    case SegmentSpawnLoc.GliderOrBoost:
                    	   boostNodes.Add (seg);
                        gliderNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.TransitionFromPark:
                        fromParkTransNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.TransitionFromCity:
                        fromCityTransNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.TransitionGeneric:
                        fromCityTransNodes.Add(seg);
                        fromParkTransNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.GliderStart:
                        megaRampNodes.Add(seg);
                        break;
                    case SegmentSpawnLoc.Tutorial:
                        tutorialNodes.Add(seg);
                        break;
                }
	        	}
        }

        // Only the city, park, glider, boost and second glider test lists decide this. When any of
        // them has entries, every pool, including transitions, mega ramp and tutorial, is replaced
        // by its test list, even if that list is empty. E.g. a single ShouldTest City segment
        // leaves CitySegments with one entry and every other pool empty.
        if (testCityNodes.Count > 0 || testParkNodes.Count > 0 || testGliderNodes.Count > 0 || testBoostNodes.Count > 0 || testGliderNodesTwo.Count > 0){
            AGSegmentManager.CitySegments = testCityNodes.ToArray();
            AGSegmentManager.ParkSegments = testParkNodes.ToArray();
            AGSegmentManager.BoostSegments = testBoostNodes.ToArray();
            AGSegmentManager.GliderSegments = testGliderNodes.ToArray();
            AGSegmentManager.GliderSegments2 = testGliderNodesTwo.ToArray();
            AGSegmentManager.FromParkTransitionSegments = testFromParkTransNodes.ToArray();
            AGSegmentManager.FromCityTransitionSegments = testFromCityTransNodes.ToArray();
            AGSegmentManager.MegaRampSegments = testMegaRampNodes.ToArray();

            AGSegmentManager.TutorialSegments = testTutorialNodes.ToArray();
        } else {
    	     AGSegmentManager.CitySegments = cityNodes.ToArray();
            AGSegmentManager.ParkSegments = parkNodes.ToArray();
            AGSegmentManager.GliderSegments = gliderNodes.ToArray();
            AGSegmentManager.GliderSegments2 = gliderNodesTwo.ToArray();
            AGSegmentManager.BoostSegments = boostNodes.ToArray();
            AGSegmentManager.FromParkTransitionSegments = fromParkTransNodes.ToArray();
            AGSegmentManager.FromCityTransitionSegments = fromCityTransNodes.ToArray();
            AGSegmentManager.MegaRampSegments = megaRampNodes.ToArray();

            AGSegmentManager.TutorialSegments = tutorialNodes.ToArray();
    	}


        AVDebug.Log("City segments length: "+AGSegmentManager.CitySegments.Length);
        AVDebug.Log("Park segments length: "+AGSegmentManager.ParkSegments.Length);
        AVDebug.Log("Glider segments length: "+AGSegmentManager.GliderSegments.Length);
        AVDebug.Log("Glider segments 2 length: "+AGSegmentManager.GliderSegments2.Length);
        AVDebug.Log("Boost segments length: "+AGSegmentManager.BoostSegments.Length);
        AVDebug.Log("From Park transition segments length: "+AGSegmentManager.FromParkTransitionSegments.Length);
        AVDebug.Log("From City transition segments length: "+AGSegmentManager.FromCityTransitionSegments.Length);
        AVDebug.Log("Mega Ramp segments length: "+AGSegmentManager.MegaRampSegments.Length);

        AVDebug.Log("Tutorial segments length: " + AGSegmentManager.TutorialSegments.Length);
        
        // Marks the newly assigned arrays as not yet sorted for AGSegmentManager.
        AGSegmentManager.HasSortedLists = false;
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not a
    /// SegmentSpawnLoc member; an empty string maps to Anywhere.
    /// </summary>
    public SegmentSpawnLoc GetSpawnLocFromName(string loc) {
        if (loc != string.Empty)
            return (SegmentSpawnLoc)Enum.Parse(typeof(SegmentSpawnLoc), loc);

        return SegmentSpawnLoc.Anywhere;
    }
}
