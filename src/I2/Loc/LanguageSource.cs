/*
 * Declares enums for translation status, language data state, plural categories and spreadsheet
 * update modes.
 */
using UnityEngine;
using System;

namespace I2.Loc
{
	public enum TranslationFlag : byte	{ Normal=0x01, AutoTranslated=0x02, }

	/// <summary>
	/// Marked Flags with power-of-two values, so these states can be combined bitwise.
	/// </summary>
	[Flags] public enum eLanguageDataFlags	{ DISABLED=1, KEEP_LOADED=2, NOT_LOADED=4 }

	public enum ePluralType { Zero=0, One=1, Two=2, Few=3, Many=4, Plural=5 }

	public enum eSpreadsheetUpdateMode	{ None, Replace, Merge, AddNewTerms }
}
