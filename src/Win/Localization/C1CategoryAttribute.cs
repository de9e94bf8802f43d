using System;

namespace C1.Win.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType()]
	class C1CategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		private Type _stringsType;
		private string _value;
		private string _defaultValue;
        /// <summary>
        /// For the one-argument constructor the key is the category name and the default value
        /// stays null.
        /// </summary>
        private readonly string _key;

		/// <summary>
		/// Initializes a new instance of CategoryAttribute.
		/// </summary>
		public C1CategoryAttribute(Type stringsType, string categoryName) : base(categoryName)
		{
			if (stringsType == null) { throw new ArgumentException("stringsType"); }
			_stringsType = stringsType;
            _key = categoryName;
		}

		/// <summary>
		/// Initializes a new instance of CategoryAttribute.
		/// </summary>
		public C1CategoryAttribute(Type stringsType, string key, string categoryName) : base(key)
		{
			if (stringsType == null) { throw new ArgumentException("stringsType"); }
			_stringsType = stringsType;
			_defaultValue = categoryName;
            _key = key;
		}

		/// <summary>
		/// Gets the display name for the category corresponding to the current localization culture.
		/// </summary>
		/// <param name="value">Value to localize.</param>
		/// <returns>Localized description.</returns>
		protected override string GetLocalizedString(string value)
		{
			// The first result is cached for the life of the attribute, so changing the culture
			// later does not change the category shown.
			if (_value != null) return _value;
			// "value" is *already* taken from the userResources (in-process)
			_value = StringsManager.GetCustomString(_stringsType, "Attributes.Category." + _key, _defaultValue);
			// A null result means no resource matched and no default was given; the base lookup
			// then runs, and the raw value is used if that also returns null.
			if (_value == null)
			{
				_value = base.GetLocalizedString(value) ?? value;
			}
			return _value;
		}
	}
}
