/*
 * Holds a single version string constant for the app.
 */
using UnityEngine;

public class AMMSettings
{
	public const string VERSION_NUMBER = "1.5";
}
