// Stand-in for the iTweenPath component of the iTween plug-in: a named path of world-space nodes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = string.Empty;
	public List<Vector3> nodes = new List<Vector3>();

	public int nodeCount { get { return nodes.Count; } }

	/// <summary>The nodes of the active path of that name, or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		var path = FindObjectsOfType<iTweenPath>().FirstOrDefault(p => p.pathName == requestedName);
		return path == null ? null : path.nodes.ToArray();
	}
}
