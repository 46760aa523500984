/*
 * Declares platform flags, each a separate bit, so several platforms combine into one value with
 * bitwise OR.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using Debug = UnityEngine.Debug;

namespace brisaVik.BundleEditor 
{
	[Serializable]
	[Flags]
	public enum Platforms
	{
		/// <summary>
		/// Any is its own bit, not the union of the other flags, so it must be tested separately.
		/// </summary>
		Any = 1 << 0,
		Web = 1 << 1,
		Standalone = 1 << 2,
		iPhone = 1 << 3,
		Android = 1 << 4,
		WP8 = 1 << 5
	}
}
