/*
 * Maps a course XML document onto objects with XmlSerializer. The root tasksystem element carries
 * id, name and timeLimit attributes, optional vehicle, cargo and weather children, and a tasks
 * list of task elements. FromXmlString reads a whole document string in one call.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("tasksystem")]
public sealed class Course
{
	[XmlAttribute("id")]
	public int id;
	
	[XmlAttribute("name")]
	public string name;

	[XmlElement("vehicle", Type = typeof(Vehicle))]
	public Vehicle vehicle = null;

	[XmlElement("cargo", Type = typeof(Cargo))]
	public Cargo cargo = null;

	[XmlElement("weather", Type = typeof(WeatherElement))]
	public WeatherElement weather = null;

	[XmlArray("tasks")]
	[XmlArrayItem("task", Type = typeof(Task))]
	public Task[] tasks;

	/// <summary>
	/// Stays -1 when the attribute is absent.
	/// </summary>
	[XmlAttribute("timeLimit")]
	public float timeLimit = -1;

	static public Course FromXmlString(string xmlString)
	{
		StringReader stringReader = new StringReader(xmlString);
		var deserializer = new XmlSerializer(typeof(Course));
		// Malformed XML makes XmlSerializer throw InvalidOperationException, and missing optional
		// elements leave their fields null.
		Course course = (Course)deserializer.Deserialize(stringReader);
		return course;
	}
}

[Serializable]
public sealed class Task
{
	[XmlAttribute("objective")]
	public string objective;

	[XmlAttribute("damageLimit")]
	public int damageLimit;

	[XmlAttribute("vehicle")]
	public string vehicle = string.Empty;

	[XmlAttribute("lostCargo")]
	public bool lostCargo = false;

	[XmlAttribute("description")]
	public string description;

	/// <summary>
	/// This field has no Xml attribute, so XmlSerializer maps it to a child element named complete,
	/// not an attribute.
	/// </summary>
	public bool complete = false;

	[XmlAttribute("id")]
	public int id = 0;

}

[Serializable]
public sealed class Condition
{
	[XmlAttribute("name")]
	public string name;
}

[Serializable]
public sealed class Vehicle
{
	[XmlAttribute("name")]
	public string name;
}

[Serializable]
public sealed class Cargo
{
	[XmlAttribute("name")]
	public string name;
}

[Serializable]
public sealed class WeatherElement 
{
	[XmlAttribute("type")]
	public string type;
}
