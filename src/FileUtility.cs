/*
 * Reads and writes whole text files, turning every exception into a quiet fallback instead of an
 * error.
 */
using System.Collections.Generic;
using System.IO;

public static class FileUtility
{
	public static string ReadAllText(string filename)
	{
		// Web player builds skip file access and read as empty.
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXWebPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer)
		{
			return string.Empty;
		}
		string input;
		try
		{
			using (StreamReader streamReader = new StreamReader(filename))
			{
				input = streamReader.ReadToEnd();
				streamReader.Close();
			}
		}
		catch (System.Exception)
		{
			// A missing or unreadable file yields an empty string, so callers cannot tell it apart
			// from an empty file.
			input = string.Empty;
		}
		return input;
	}

	public static void WriteAllText(string path, string content)
	{
		try
		{
			// Creates or overwrites the file; any failure is swallowed.
			using (StreamWriter streamWriter = File.CreateText(path))
			{
				streamWriter.Write(content);
				streamWriter.Close();
			}
		}
		catch (System.Exception)
		{
		}
	}

	public static string[] ReadAllLines(string filename)
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXWebPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer)
		{
			// Null, unlike ReadAllText's empty string, marks both web player builds and failed
			// reads.
			return null;
		}
		List<string> lines = new List<string>();
		try
		{
			using (StreamReader streamReader = new StreamReader(filename))
			{
				// Peek returns -1 at end of stream, so a trailing newline adds no empty final
				// line.
				while (streamReader.Peek() >= 0)
				{
					string item = streamReader.ReadLine();
					lines.Add(item);
				}
				streamReader.Close();
			}
		}
		catch (System.Exception)
		{
			return null;
		}
		return lines.ToArray();
	}

	public static void WriteAllLines(string path, string[] lines)
	{
		try
		{
			using (StreamWriter streamWriter = File.CreateText(path))
			{
				// Each element gets a line terminator; a null array throws after the file is
				// created, leaving it empty.
				foreach (string value in lines)
				{
					streamWriter.WriteLine(value);
				}
				streamWriter.Close();
			}
		}
		catch (System.Exception)
		{
		}
	}
}
