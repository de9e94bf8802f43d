/*
 * Supplies a description whose text comes from StringsManager under "Attributes.Description." plus
 * the key. The constructor's text is the fallback, and the four-argument constructor first formats
 * one placeholder into it.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Localization {
	[AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType()]
	class C1DescriptionAttribute : System.ComponentModel.DescriptionAttribute {

		private Type _stringsType;
		private string _key;

		public C1DescriptionAttribute(Type stringsType, string key, string description) {
			if (string.IsNullOrEmpty(key)) { throw new ArgumentNullException("key"); }
			if (stringsType == null) { throw new ArgumentException("stringsType"); }
			_stringsType = stringsType;
			_key = key;
			DescriptionValue = description;
		}

		public C1DescriptionAttribute(Type stringsType, string key, string formatDescription, string s0)
			: this(stringsType, key, String.Format(formatDescription, s0)) { }

		public override string Description {
			get {
				string s = StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, DescriptionValue);
				if (!String.IsNullOrEmpty(s)) {
					return s;
				}
				// Reached only when both the lookup and the fallback are null or empty, so the raw
				// key is shown instead.
				return _key;
			}
		}
	}
}
