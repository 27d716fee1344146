/*
 * TestMYPath clears c:\Info.txt, then for each region index fetches its nodes from NodeManager and
 * passes them to GetPath. GetPath builds one text block per region, lists node names, sorts nodes
 * by m_levelState, flags regions with no or only InOutState nodes, and tries NavPath.GetPath from
 * each start, then appends the block to the file. The clearing must come first because GetPath
 * only appends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Writes, for each of the first seven regions, a report of its nodes and of a path from each
/// non-InOutState node.
/// </summary>
public class TestPath : MonoBehaviour
{
    /// <summary>
    /// Regions 0 through 6 are queried.
    /// </summary>
    private const int m_LayoutInquire = 7;

    /// <param name="nodes">
    /// Nodes.
    /// </param>
    /// <param name="regionIndex">
    /// Region index.
    /// </param>
    private void GetPath(Node[] nodes, int regionIndex)
    {
        string _infoLayer = string.Empty +
                        "******************************************Start****************************************************\n" +
                        "The Layout is RegionIndex =" + regionIndex;
        // A region without nodes still gets a Start and End block, with just this note between
        // them.
        if (nodes == null)
        {
            _infoLayer = _infoLayer + "\nThe layout RegionIndex No Node!!!!";
        }
        else
        {
            _infoLayer = _infoLayer + "\nNode Name= ";
            for (int _i = 0; _i < nodes.Length; _i++)
            {
                _infoLayer = _infoLayer + nodes[_i].name + "  ";
            }

            List<Node> _inoutState = new List<Node>();
            List<Node> _inState = new List<Node>();
            List<Node> _nopath = new List<Node>();

            for (int _i = 0; _i < nodes.Length; _i++)
            {
                if (nodes[_i].m_levelState == Node.LevelState.InOutState)
                {
                    _inoutState.Add(nodes[_i]);
                }

                if (nodes[_i].m_levelState == Node.LevelState.InState)
                {
                    _inState.Add(nodes[_i]);
                }

                // Every node not InOutState, InState ones included, is a path start to test.
                if (nodes[_i].m_levelState != Node.LevelState.InOutState)
                {
                    _nopath.Add(nodes[_i]);
                }
            }

            // An empty array reaches both checks: 0 InState nodes equal its length of 0, giving
            // the all-InState note, and 0 InOutState nodes equal 0, giving the all-InOutState
            // warning.
            if (_inoutState.Count == 0)
            {
                _infoLayer = _infoLayer + "\n";
                if (_inState.Count == nodes.Length)
                {
                    _infoLayer = _infoLayer + "The Layout Have  all InState Node  May be A bird Node?";
                }
                else
                {
                    _infoLayer = _infoLayer +
                        "The Layout Have  No InOutState !!!!!Erro!!!!XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
                    Debug.LogWarning("The Layout Have  No InOutState !!!!!Erro!!!!");
                }
            }

            if (_inoutState.Count == nodes.Length)
            {
                _infoLayer = _infoLayer + "\n";
                _infoLayer = _infoLayer + "The Layout Have  All InOutState erro!!!!!XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
                Debug.LogWarning("The Layout Have  No InOutState erro");
            }

            _infoLayer = _infoLayer + "\nInOutState Name= ";
            for (int _i = 0; _i < _inoutState.Count; _i++)
            {
                _infoLayer = _infoLayer + _inoutState[_i].name + "  ";
            }

            _infoLayer = _infoLayer + "\n-------------------------Path----------------------------\n\n";

            for (int _i = 0; _i < _nopath.Count; _i++)
            {
                // A new list is built from the array for each start, so any change GetPath makes
                // to it does not carry into the next start.
                Node[] _pathTest = NavPath.GetPath(new List<Node>(nodes), _nopath[_i], 0);
                // A null result means no path was found; it is written to the report and logged as
                // a warning.
                if (_pathTest == null)
                {
                    _infoLayer = _infoLayer + "No Path erro!!!==" + _nopath[_i].name;
                    Debug.LogWarning(
                        _nopath[_i].name + " erro!!!XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
                }
                else
                {
                   _infoLayer = _infoLayer + _nopath[_i].name + " Path= ";
                    for (int _j = 0; _j < _pathTest.Length; _j++)
                    {
                        // Every name, the last included, is followed by an arrow.
                        _infoLayer = _infoLayer + _pathTest[_j].name + "->";
                    }
                }

                _infoLayer = _infoLayer + "\n"; 
            }
        }

        _infoLayer = _infoLayer +
                     "\n******************************************End****************************************************\n";

        string _link = @"c:\Info.txt";

        // AppendAllText creates the file when it is absent and otherwise adds to its end.
        System.IO.File.AppendAllText(_link, _infoLayer);
        Debug.Log("OK");
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        TestMYPath();
    }

    private void TestMYPath()
    {
        string _link = @"c:\Info.txt";
        // File.Delete does nothing when the file is absent, so a first run also works.
        System.IO.File.Delete(_link);
        for (int _i = 0; _i < m_LayoutInquire; _i++)
        {
            Node[] _nodes = Singleton<NodeManager>.Instance.GetRegionIndexNodes(_i);
            GetPath(_nodes, _i);
        }
    }
}
