// Stand-in for TextMeshPro's style and alignment enums.
using System;

namespace TMPro
{
	[Flags]
	public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, UpperCase = 16 }

	public enum TextAlignmentOptions
	{
		TopLeft = 257,
		Left = 513, Center = 514, Right = 516,
		MidlineRight = 4100
	}
}
