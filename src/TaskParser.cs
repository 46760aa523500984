using UnityEngine;
using System.Xml.Serialization;

public class TaskTags
{
	public static string TASKSYSTEM = "tasksystem";
	public static string TASK = "task";
	public static string OBJECTIVE = "objective";
	public static string DESCRIPTION = "description";
	public static  string CONDITION = "condition";
}

public class TaskParser
{
	public Course Parse(TextAsset doc)
	{
		// Carriage returns and newlines are stripped everywhere, so text "Line\nTwo" inside an
		// element or attribute becomes "LineTwo"; tabs become spaces, so attributes on tab-indented
		// lines stay apart.
		Course course = Course.FromXmlString(doc.text.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\t", " "));

		return course;
	}
}
