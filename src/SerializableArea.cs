/*
 * A serializable area: an integer id and the list of its nodes, which starts empty.
 */
using System.Collections.Generic;

[System.Serializable]
public class SerializableArea
{
	public int id;
	public List<SerializableNode> nodes = new List<SerializableNode>();
}
