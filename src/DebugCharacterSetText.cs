using UnityEngine;

/// <summary>
/// Text to check that all the characters on the Walk To Win font are implemented in the custom display font.
/// </summary>
public class DebugCharacterSetText : PoolObject
{
	public enum Test
	{
		Test1,
		Test2
	}

	public SymbolText text;
	public Test test;

	// MonoBehaviour

	private void Start()
	{
		// The test is chosen in the inspector, and the text is set once at Start.
		switch (this.test)
		{
			case Test.Test1:
				Test1();
				break;
			case Test.Test2:
				Test2();
				break;
		}
	}

	// Private methods

	private void Test1()
	{
		this.text.text =
						"\n" +
						"!\"#$%&'()*+,-./@A\n" +
						"0123456789:;<=>?A\n" +
						"ABCDEFGHIJKLMNOPQRSTUVWXYZ[]^_`A\n" +
						"abcdefghijklmnopqrstuvwxyzA\n" +
						"ÁÉÍÓÚÑáéíóúñA\n" +
						"- ([scrap]) Scrap\n" +
						"- ([down]) Down\n" +
						"- ([down-forward]) Down-Forward\n" +
						"- ([forward]) Forward\n" +
						"- ([up-forward]) Up-Forward\n" +
						"- ([up]) Up\n" +
						"- ([back]) Back" +
						GetButtonString("circle", "Circle") +
						GetButtonString("cross", "Cross") +
						GetButtonString("square", "Square") +
						GetButtonString("triangle", "Triangle") +
						GetButtonString("dpad-up", "D-Pad Up") +
						GetButtonString("dpad-left", "D-Pad Left") +
						GetButtonString("dpad-down", "D-Pad Down") +
						GetButtonString("dpad-right", "D-Pad Right") +
						GetButtonString("enter", "Enter") +
						"\n" +
						"- ([mel]) Melee Button\n" +
						"- ([rng]) Ranged Button\n" +
						"- ([jmp]) Jump Button\n" +
						"- ([chn]) Shapeshift Button\n" +
						"- ([modl]) Left Module Button\n" +
						"- ([modr]) Right Module Button\n" +
						"- ([ultimate]) Ultimate Bar\n" +
						"- ([*]) Star\n" +
						"- ([core]) Core";
	}

	/// <summary>
	/// Builds one line that shows a button or key symbol tag inside the symbol markup. A
	/// non-breaking space joins the prefix to the tag. The key flag only selects which prefix
	/// character comes before the tag.
	/// </summary>
	private string GetButtonString(string symbol, string name, bool key = false)
	{
		return string.Format(
			// 0: key or button symbol
			// 1: nbsp
			// 2: symbol name
			// 3: post-button space
			// 4: display name
			"\n- ({0}{1}[{2}]{3}) {4}",
			key? CharConstants.Key : CharConstants.Button, CharConstants.NoBreakSpace, symbol, CharConstants.PostButtonSpace, name);
	}

	private void Test2()
	{
		string text = "";

		// 30-255, printable legacy Extended ASCII characters as reported by Wikpedia.
		for (int i = 30; i < 255; i++)
		{
			text += string.Format("[{0}: {1}]  ", i, (char)i);
		}
		this.text.text = text;
	}
}
