/*
 * Static helpers that build opening and closing tags, optionally tab-indented, and read the text
 * between one tag pair.
 */
using System;
using System.Xml.Serialization;


//A very simple class to extract single <NodeName>NodeValue</NodeName> without the 
//whole system that .net framework uses to deserialize xml
//NOTE: This also assumes a single leaf node and is used in the id file it was built for :) 
public class VerySimpleXml{

	public static string Indent(int num)
	{
		string syms = "	";
		// One tab is added on each pass, giving num tabs: 1 gives one tab and 3 gives three, while
		// zero or less still gives one.
		for(int i=0; i<num-1;i++)
		{
			syms+="	";
		}
		return syms;
	}

	public static string StartNode(string nodeName)
	{
		return "<"+nodeName+">";
	}

	public static string StartNode(string nodeName, int indent)
	{
		return Indent(indent)+StartNode(nodeName);
	}

	public static string EndNode(string nodeName)
	{
		return "</"+nodeName+">";
	}

	public static string EndNode(string nodeName, int indent)
	{
		return Indent(indent)+EndNode(nodeName);
	}

	public static string NodeValue(string line, string nodeName)
	{
		string start = StartNode(nodeName);
		string end = EndNode(nodeName);
		// For "<id>42</id>" and "id", valueStart is 0+4=4 and the end tag is at 6, so Substring(4,
		// 2) returns "42". A missing end tag makes the length negative, and Substring throws.
		int valueStart = line.IndexOf(start)+start.Length;
		return line.Substring(valueStart, line.IndexOf(end)-valueStart);
	}
}
