/*
 * Campaign progress model: a Map of Areas, each a list of race Nodes. Load merges
 * CampainInformation.xml onto the configured areas by area and node id, restoring only isDone and
 * placement. Save writes those same fields for every node, so the file never carries icons, tracks
 * or rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class Area
{	
	public int id;
	public List<Node> nodes;
	
	public Area previousArea;
	
	public Node GetNode(int id)
	{
		return nodes.Find(p=>p.id == id);
	}
	
	/// <summary>
	/// Neighbours are found by id, so node ids within an area are expected to be consecutive; a gap
	/// yields null.
	/// </summary>
	public Node GetNextNode(int id)
	{
		return nodes.Find(p=>p.id == id + 1);
	}
	
	public Node GetPreviousNode(int id)
	{
		return nodes.Find(p=>p.id == id - 1);
	}
	
	/// <summary>
	/// An area with no nodes counts as complete.
	/// </summary>
	public bool isAreaComplete()
	{
		for(int i = 0 ; i < nodes.Count ; i++)
		{
			if(!nodes[i].isDone)
			{
				return false;	
			}
		}
		return true;
	}
}

[System.Serializable]
public class Map
{
	public List<Area> areas;
	
	public void Setup()
	{

	}
	
	public Area GetArea(int id)
	{
		return areas.Find(p=>p.id == id);
	}
	
	public void Load()
	{
		string filePath = string.Format("{0}/CampainInformation.xml", Application.persistentDataPath);
		if(!File.Exists(filePath))
			return;
		TextReader tr = new StreamReader(filePath);
		XmlSerializer deserializer = new XmlSerializer(typeof(SerializableMap));
		XmlReaderSettings settings = new XmlReaderSettings();
		// No resolver means the reader fetches no external DTDs or entities while parsing the
		// file.
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(tr, settings);
		SerializableMap smap;
		try
		{
			smap = (SerializableMap) deserializer.Deserialize(reader);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.Message);
			return;
		}
		finally
		{
			reader.Close();
			tr.Close();
		}
		
		for(int a = 0 ; a < smap.areas.Count ; a++)
		{
			Area area = GetArea(smap.areas[a].id);
			// Saved areas or nodes that no longer exist in the configuration are skipped.
			if(area == null)
				continue;
			for(int n = 0 ; n < smap.areas[a].nodes.Count ; n++)
			{
				Node node = area.GetNode(smap.areas[a].nodes[n].id);
				if(node == null)
					continue;
				node.isDone = smap.areas[a].nodes[n].isDone;
				node.placement = smap.areas[a].nodes[n].placement;
			}
		}
	}
	
	public void Save()
	{
		SerializableMap smap = new SerializableMap();
		for(int a = 0 ; a < areas.Count ; a++)
		{
			SerializableArea sarea = new SerializableArea();
			sarea.id = areas[a].id;
			
			for(int n = 0 ; n < areas[a].nodes.Count ; n++)
			{
				SerializableNode snode = new SerializableNode();
				snode.id = areas[a].nodes[n].id;
				snode.isDone = areas[a].nodes[n].isDone;	
				snode.placement = areas[a].nodes[n].placement;
				sarea.nodes.Add(snode);
			}
			smap.areas.Add(sarea);
		}
		
		string filePath = string.Format("{0}/CampainInformation.xml", Application.persistentDataPath);
		StreamWriter sw = new StreamWriter(filePath);
		XmlSerializer s = new XmlSerializer(typeof(SerializableMap));
		s.Serialize(sw, smap);
		sw.Close();
	}
	
}

[System.Serializable]
public class SerializableMap
{
	public List<SerializableArea> areas = new List<SerializableArea>();
}
