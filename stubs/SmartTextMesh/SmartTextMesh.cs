// A small working replacement for SmartTextMesh, a community script that is not this project's: the
// TextMesh beside it shows UnwrappedText word-wrapped to MaxWidth. There is no font to measure, so a
// character counts as characterSize times the object's x scale wide.
using System.Collections.Generic;
using UnityEngine;

public class SmartTextMesh : MonoBehaviour
{
	public float MaxWidth = 1;

	private string unwrappedText = string.Empty;

	public string UnwrappedText
	{
		get { return unwrappedText; }
		set
		{
			unwrappedText = value;
			TextMesh mesh = GetComponent<TextMesh>();
			int perLine = (int)(MaxWidth / (mesh.characterSize * transform.localScale.x));
			List<string> lines = new List<string>();
			foreach (string paragraph in value.Split('\n'))
			{
				string line = string.Empty;
				foreach (string word in paragraph.Split(' '))
				{
					if (line != string.Empty && line.Length + 1 + word.Length > perLine)
					{
						lines.Add(line);
						line = word;
					}
					else
						line = line == string.Empty ? word : line + " " + word;
				}
				lines.Add(line);
			}
			mesh.text = string.Join("\n", lines);
		}
	}

	public void SetText(string s)
	{
		UnwrappedText = s;
	}
}
