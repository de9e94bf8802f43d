/*
 * Finds localized strings and localizes WinForms controls by reflection. For a key, the search
 * runs in this order: the user ResourceManager of the strings type (or of the "Strings" class
 * found at type initialization), then resources embedded in the entry assembly, then satellite or
 * built-in resources of the strings type's assembly, each walking up culture parents, and finally
 * the caller's default. Three locked caches, keyed by type and then culture name, hold the loaded
 * ResourceSets. LocalizeControl gathers every entry with a given prefix in the same priority and
 * assigns each value to a property reached by a dotted member path.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.Localization
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType()]
	static class StringsManager
	{
		#region Members
		///////////////////////////////////////////////////////////////
		internal const string c_ResourceManagerPropertyName = "ResourceManager";
		internal const string c_UICulturePropertyName = "UICulture";
		public const string c_LocalizeFolderName = "C1LocalizedResources";
		internal const string c_StringsClassName = "Strings";

		/// <summary>
		/// Set to false by the static constructor, which makes GetSatelliteAssembly use the
		/// five-argument call with the simple name and stack mark.
		/// </summary>
		private static bool s_UseOldInternalGetSatelliteAssembly;
		/// <summary>
		/// Reflected runtime method; when it stays null, GetSatelliteAssembly uses the public
		/// Assembly.GetSatelliteAssembly instead.
		/// </summary>
		private static MethodInfo s_InternalGetSatelliteAssemblyMI;
		private static Type s_StackCrawlMarkType;
		private static Type s_StackCrawlMarkTypeRef;
		private static MethodInfo s_GetSimpleNameMI;

		/// <summary>
		/// Cache of ResourceSets read from the entry assembly; a null entry records a miss so that
		/// resource is not searched for again.
		/// </summary>
		private static Dictionary<Type, Dictionary<string, ResourceSet>> s_ResourceSets;
		/// <summary>
		/// Cache of ResourceSets found only in the satellite assembly of the strings type's
		/// assembly.
		/// </summary>
		private static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1LocalizableResourceSets;
		/// <summary>
		/// Cache of ResourceSets embedded in the strings type's own assembly under culture-prefixed
		/// names.
		/// </summary>
		private static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1BuiltinResourceSets;
		/// <summary>
		/// When true, GetCustomString and LocalizeControl skip the user ResourceManager and the
		/// entry-assembly resources, so only satellite, built-in and default values remain.
		/// </summary>
		private static bool s_SkipUserResources;

		/// <summary>
		/// Set by the static constructor from the first matching "Strings" class; GetInfo and
		/// GetCurrentCulture fall back to its property infos.
		/// </summary>
		private static Type s_StringsType;
		private static PropertyInfo s_CultureInfoPI;
		private static PropertyInfo s_ResourceManagerPI;

		#endregion

		#region Construction
		//---------------------------------------------------------------------------------------------------
		static StringsManager()
		{
			// Must run first, because GetSatelliteAssembly depends on the reflected members set up
			// here.
			BuildInternalSatelliteAssemblyMethodInfoExt();
			s_UseOldInternalGetSatelliteAssembly = false;

			s_ResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
			s_C1LocalizableResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
			s_C1BuiltinResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();

			// find 'Strings' class (with 'ResourceManager' and 'UICulture' properties)
			Assembly assembly = Assembly.GetExecutingAssembly();
			s_StringsType = null;
			Type[] alltypes = null;
			// GetTypes throws if any type fails to load; the exception's Types array still holds
			// the loaded ones, with null in place of failures, which is why the loop tests for
			// null.
			try
			{
				alltypes = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				alltypes = e.Types;
			}
			// The property infos are assigned while each candidate is tested, so after the loop
			// they hold the values from the last candidate examined, even if no class fully
			// matched.
			foreach (Type type in alltypes)
			{
				if (type != null && type.IsClass && type.Name == c_StringsClassName)
				{
					s_ResourceManagerPI =
						type.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static | BindingFlags.Public);
					if (s_ResourceManagerPI != null && s_ResourceManagerPI.PropertyType == typeof(ResourceManager)
						&& s_ResourceManagerPI.CanRead)
					{
						s_CultureInfoPI = type.GetProperty(c_UICulturePropertyName, BindingFlags.Static | BindingFlags.Public);
						if (s_CultureInfoPI != null && s_CultureInfoPI.PropertyType == typeof(CultureInfo)
							&& s_CultureInfoPI.CanRead)
						{
							s_StringsType = type;
							break;
						}
					}
				}
			}
		}
		//---------------------------------------------------------------------------------------------------
		private static void BuildInternalSatelliteAssemblyMethodInfoExt()
		{
			// Looks the internal enum up by name, ignoring case and without throwing; on runtimes
			// that lack it the result is null, and the public satellite path is used.
			s_StackCrawlMarkType = typeof(Assembly).Assembly.GetType("System.Threading.StackCrawlMark", false, true);
			if (s_StackCrawlMarkType != null)
			{
				// The internal method takes this enum by reference, so the signature lookup needs
				// the by-ref type.
				s_StackCrawlMarkTypeRef = s_StackCrawlMarkType.MakeByRefType();
			}
			else
			{
				s_StackCrawlMarkTypeRef = null;
			}
			Type runtimeAssemblyType = typeof(Assembly).Assembly.GetType("System.Reflection.RuntimeAssembly", false);
			if (runtimeAssemblyType != null && s_StackCrawlMarkType != null && s_StackCrawlMarkTypeRef != null)
			{
				s_GetSimpleNameMI = runtimeAssemblyType.GetMethod(
					"GetSimpleName",
					BindingFlags.Instance | BindingFlags.NonPublic,
					null,
					new Type[] { }, null);
				// Marks the fifth parameter as by-ref, to match the five-type signature given
				// below.
				ParameterModifier pmod = new ParameterModifier(5);
				pmod[4] = true;
				s_InternalGetSatelliteAssemblyMI = runtimeAssemblyType.GetMethod(
					"InternalGetSatelliteAssembly",
					BindingFlags.Instance | BindingFlags.NonPublic,
					null,
					new Type[] { typeof(string), typeof(System.Globalization.CultureInfo), typeof(Version), typeof(bool), s_StackCrawlMarkTypeRef },
					new ParameterModifier[] { pmod }
					);
			}
			else
			{
				s_InternalGetSatelliteAssemblyMI = null;
			}
		}
		#endregion

		#region Public members
		public static bool SkipUserResources
		{
			get { return s_SkipUserResources; }
			set { s_SkipUserResources = value; }
		}
		public static string GetCustomString(Type stringsType, string resourceName, string defaultValue)
		{
			// The culture comes from GetCurrentCulture, so a null result there means only the
			// ResourceManager's own culture handling and the default apply.
			return GetCustomString(stringsType, resourceName, defaultValue, GetCurrentCulture(stringsType));
		}
		/// <summary>
		/// Returns the first non-null hit. Example for culture "de-AT": first rm.GetString, then
		/// the entry-assembly sets for "de-AT", "de" and "" (invariant), then satellite or built-in
		/// sets for "de-AT" and "de" only, then defaultValue.
		/// </summary>
		public static string GetCustomString(Type stringsType, string resourceName, string defaultValue, CultureInfo culture)
		{
			string res = null;
			// A null culture skips both culture walks; only the ResourceManager lookup is tried,
			// with a null culture, before the default is returned.
			string curCultureName = (culture == null) ? null : culture.Name;
			ResourceManager rm;
			GetInfo(stringsType, out rm);
			if (!SkipUserResources)
			{
				if (rm != null)
				{
					// try current culture
					try { res = rm.GetString(resourceName, culture); }
					catch { res = null; }
					if (res != null) { return res; }
				}
				if (curCultureName != null)
				{
					// try up the hierarchy for the assembly's ResX files
					string name = curCultureName;
					// This walk checks only for null, so it also tries the invariant name "",
					// whose parent returns null and ends the loop.
					while (name != null)
					{
						ResourceSet resSet = GetDefaultResourceSet(stringsType, name);
						if (resSet != null)
						{
							res = resSet.GetString(resourceName);
							if (res != null) { return res; }
						}
						name = GetParentCulture(name);
					}
				}
			}
			// try up the hierarchy for sattelite resources
			string cultureName = curCultureName;
			// This walk stops on an empty name, so the invariant culture is never searched among
			// satellite or built-in resources.
			while (res == null && !String.IsNullOrEmpty(cultureName))
			{
				ResourceSet resSet = GetC1LocalizableResourceSet(stringsType, cultureName);
				if (resSet == null)
				{
					// A built-in set is consulted only when no satellite set exists for that
					// culture, not when the satellite set merely lacks the key.
					resSet = GetC1BuiltinResourceSet(stringsType, cultureName);
				}
				if (resSet != null)
				{
					res = resSet.GetString(resourceName);
				}
				cultureName = GetParentCulture(cultureName);
			}
			if (res != null) { return res; }
			// return default
			return defaultValue;
		}

		public static string GetString(Type type, string resourceName, string defaultValue, CultureInfo culture)
		{
			// A null culture is replaced by the strings type's current culture rather than passed
			// on as null.
			if (culture == null) { return GetCustomString(type, resourceName, defaultValue); }
			else { return GetCustomString(type, resourceName, defaultValue, culture); }
		}
		/// <summary>
		/// Builds the key from the method name minus its first four characters, prefixed by the
		/// names of its enclosing types. Example: the getter get_Caption declared in Strings.Menu
		/// gives the key "Menu.Caption", looked up on the outermost type Strings. Names shorter
		/// than four characters throw.
		/// </summary>
		public static string GetString(MethodBase mi, string defaultValue)
		{
			StringBuilder builder = new StringBuilder(mi.Name.Substring(4));
			Type t = mi.DeclaringType;
			while (t.DeclaringType != null)
			{
				builder.Insert(0, ".");
				builder.Insert(0, t.Name);
				t = t.DeclaringType;
			}
			return GetCustomString(t, builder.ToString(), defaultValue);
		}
		public static void LocalizeControl(Type stringsType, System.Windows.Forms.Control control, Type type, CultureInfo culture)
		{
			// The resource prefix becomes "Forms." plus the control type's simple name.
			LocalizeControl(stringsType, control, "Forms." + type.Name, culture);
		}
		public static void LocalizeControl(Type stringsType, System.Windows.Forms.Control control, Type type)
		{
			LocalizeControl(stringsType, control, "Forms." + type.Name);
		}
		/// <summary>
		/// A null culture returns with no change. Entries are collected into fullResources in
		/// search priority, and the first value seen for a key wins; they are applied only after
		/// collection.
		/// </summary>
		public static void LocalizeControl(Type stringsType, System.Windows.Forms.Control control, string resourceStringsPrefix, CultureInfo culture)
		{
			if (culture == null) return;
			ResourceManager rm;
			GetInfo(stringsType, out rm);
			Dictionary<string, string> fullResources = new Dictionary<string, string>();
			// The trailing dot keeps a prefix such as "Forms.Main" from also matching
			// "Forms.MainX." keys.
			resourceStringsPrefix += ".";
			if (!SkipUserResources)
			{
				string cn;
				if (rm != null)
				{
					cn = culture.Name;
					// Walks the culture and its parents through the ResourceManager and breaks on
					// an empty parent name, so the invariant set is read only when the requested
					// culture is itself invariant.
					while (true)
					{
						CultureInfo ci = GetCulture(cn);
						if (ci != null)
						{
							// tryParents is false because this loop visits each parent itself;
							// true would pull parent entries in early under a child culture.
							ResourceSet resSet1 = rm.GetResourceSet(ci, true, false);
							if (resSet1 != null)
							{
								foreach (DictionaryEntry de in resSet1)
								{
									string key = de.Key as string;
									if (key != null)
									{
										string value = de.Value as string;
										// The ContainsKey check keeps the value from the more
										// specific culture or the higher-priority source that was
										// read earlier.
										if (value != null && key.StartsWith(resourceStringsPrefix) && !fullResources.ContainsKey(key))
										{
											fullResources.Add(key, value);
										}
									}
								}
							}
						}
						cn = GetParentCulture(cn);
						if (string.IsNullOrEmpty(cn)) { break; }
					}
				}
				cn = culture.Name;
				// Like GetCustomString, this walk reaches the invariant name "".
				while (cn != null)
				{
					ResourceSet resSet = GetDefaultResourceSet(stringsType, cn);
					if (resSet != null)
					{
						foreach (DictionaryEntry de in resSet)
						{
							string key = de.Key as string;
							if (key != null)
							{
								string value = de.Value as string;
								if (value != null && key.StartsWith(resourceStringsPrefix) && !fullResources.ContainsKey(key))
								{
									fullResources.Add(key, value);
								}
							}
						}
					}
					cn = GetParentCulture(cn);
				}
			}
			string cultureName = culture.Name;
			// Stops on an empty name, so no invariant satellite or built-in set is read.
			while (!String.IsNullOrEmpty(cultureName))
			{
				ResourceSet resSet = GetC1LocalizableResourceSet(stringsType, cultureName);
				if (resSet == null)
				{
					resSet = GetC1BuiltinResourceSet(stringsType, cultureName);
				}
				if (resSet != null)
				{
					foreach (DictionaryEntry de in resSet)
					{
						string key = de.Key as string;
						if (key != null)
						{
							string value = de.Value as string;
							if (value != null && key.StartsWith(resourceStringsPrefix) && !fullResources.ContainsKey(key))
							{
								fullResources.Add(key, value);
							}
						}
					}
				}
				cultureName = GetParentCulture(cultureName);
			}
			// Example: with prefix "Forms.Main.", the key "Forms.Main.btnOk.Text" becomes
			// "btnOk.Text"; btnOk is resolved on the control, then its Text property is set.
			int resourceStringsPrefixLength = resourceStringsPrefix.Length;
			foreach (KeyValuePair<string, string> kvp in fullResources)
			{
				string key = kvp.Key.Substring(resourceStringsPrefixLength);
				string value = kvp.Value;
				string[] nestedMembers = key.Split('.');
				if (nestedMembers.Length == 0) continue;
				object nestedControl = control;
				for (int j = 0; j < nestedMembers.Length - 1 && nestedControl != null; ++j)
				{
					nestedControl = GetNestedObject(nestedControl, nestedMembers[j]);
				}
				// An unresolved member along the path skips the entry silently.
				if (nestedControl == null) continue;
				SetPropertyValue(nestedControl, nestedMembers[nestedMembers.Length - 1], value);
			}
		}
		public static void LocalizeControl(Type stringsType, System.Windows.Forms.Control control, string resourceStringsPrefix)
		{
			LocalizeControl(stringsType, control, resourceStringsPrefix, GetCurrentCulture(stringsType));
		}
		#endregion

		#region Private Helpers
		//---------------------------------------------------------------------------------------------------
		static CultureInfo GetCulture(string cultureName)
		{
			// Invalid or unknown culture names give null instead of an exception, and callers
			// treat null as "stop" or "not found".
			try
			{
				return new CultureInfo(cultureName);
			}
			catch
			{
				return null;
			}
		}

		//---------------------------------------------------------------------------------------------------
		// Get current culture from the strings type
		private static CultureInfo GetCurrentCulture(Type stringsType)
		{
			// Prefers the strings type's own public static UICulture property, then the one found
			// at type initialization, otherwise null.
			PropertyInfo cultureInfoPI =
				stringsType.GetProperty(c_UICulturePropertyName, BindingFlags.Static | BindingFlags.Public);
			if (cultureInfoPI != null && cultureInfoPI.PropertyType == typeof(CultureInfo) &&
				cultureInfoPI.CanRead)
			{
				return (CultureInfo)cultureInfoPI.GetValue(null, null);
			}
			if (s_CultureInfoPI != null)
			{
				return (CultureInfo)s_CultureInfoPI.GetValue(null, null);
			}
			return null;
		}
		//---------------------------------------------------------------------------------------------------
		// Find resource name pattern
		private static string FindResourceName(Assembly assembly, string resName)
		{
			// Matching is by suffix, so the first manifest name ending in resName plus
			// ".resources" wins, and the order GetManifestResourceNames returns decides between
			// several matches.
			string[] mans = assembly.GetManifestResourceNames();
			resName += ".resources";
			foreach (string s in mans)
			{
				if (s.EndsWith(resName))
				{
					// Strips the 10-character ".resources" suffix, so callers append it again when
					// opening the stream.
					return s.Substring(0, s.Length - 10);
				}
			}
			return null;
		}

		//---------------------------------------------------------------------------------------------------
		// Get resource manager for the strings type
		private static void GetInfo(Type stringsType, out ResourceManager userResourceManager)
		{
			// Uses the same fallback order as GetCurrentCulture: the type's own ResourceManager
			// property, then the one found at type initialization, otherwise null.
			PropertyInfo resourceManagerPI =
				stringsType.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static | BindingFlags.Public);
			if (resourceManagerPI != null && resourceManagerPI.PropertyType == typeof(ResourceManager) &&
				resourceManagerPI.CanRead)
			{
				userResourceManager = (ResourceManager)resourceManagerPI.GetValue(null, null);
			}
			else if (s_ResourceManagerPI != null)
			{
				userResourceManager = (ResourceManager)s_ResourceManagerPI.GetValue(null, null);
			} else
				userResourceManager = null;
		}

		//---------------------------------------------------------------------------------------------------
		private static Assembly GetSatelliteAssembly(Assembly assembly, string cultureName)
		{
			// Returns null for an invalid culture name or when loading fails; failures are never
			// rethrown.
			CultureInfo culture = GetCulture(cultureName);
			if (culture == null)
			{
				return null;
			}

			Assembly satelliteAssembly;
			if (s_InternalGetSatelliteAssemblyMI == null)
			{
				try
				{
					satelliteAssembly = assembly.GetSatelliteAssembly(culture);
				}
				catch
				{
					satelliteAssembly = null;
				}
			}
			else
			{
				if (s_UseOldInternalGetSatelliteAssembly)
				{
					try
					{
						satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(
							assembly,
							new object[] { culture, null, false }
						);
					}
					catch
					{
						satelliteAssembly = null;
					}
				}
				else
				{
					// The satellite lookup is asked for the assembly's simple name plus
					// ".resources".
					string simpleName = s_GetSimpleNameMI.Invoke(assembly, null) as string;
					if (String.IsNullOrEmpty(simpleName))
					{
						return null;
					}
					try
					{
						// Passes the enum's first value as returned by Enum.GetValues as the stack
						// mark argument.
						Object stackCrawlMark = Enum.GetValues(s_StackCrawlMarkType).GetValue(0);
						object[] param =
							new object[] { simpleName + ".resources", culture, null, false, stackCrawlMark };
						satelliteAssembly = (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, param);
					}
					catch
					{
						satelliteAssembly = null;
					}
				}
			}
			return satelliteAssembly;
		}

		//---------------------------------------------------------------------------------------------------
		// Get custom strings from resorces in assembly in new-style satelite assembly subfolder
		private static Stream GetC1BuiltinResourceStream(string resourceName, Assembly assembly, string cultureName)
		{
			string resName = resourceName;
			if (!String.IsNullOrEmpty(cultureName))
			{
				resName = cultureName + "." + resName;
			}
			string name = FindResourceName(assembly, resName);
			if (name == null)
			{
				return null;
			}
			return assembly.GetManifestResourceStream(name + ".resources");
		}

		//---------------------------------------------------------------------------------------------------
		// Get custom string from resorces in assembly (and satelait assembly if it's needed)
		private static Stream GetResourceStream(string resourceName, Assembly assembly, string cultureName, bool searchInSatelliteOnly)
		{
			string resName = "." + resourceName;
			if (!String.IsNullOrEmpty(cultureName)) { resName = resName + "." + cultureName; }
			Stream str = null;
			if (!searchInSatelliteOnly)
			{
				// try main assembly
				string name = FindResourceName(assembly, resName);
				if (name != null)
				{
					// Takes the dotted segment just before the match. Example:
					// "Res.zh.A.B.Strings" with ".A.B.Strings" yields "zh". Segments equal to zh,
					// ko or ja, ignoring case, are not used from the main assembly, and the
					// satellite assembly is tried instead.
					int i = name.Length - resName.Length - 1;
					while (i >= 0 && name[i] != '.') i--;
					string lang = name.Substring(i + 1, name.Length - resName.Length - 1 - i);
					if (string.Compare(lang, "zh", true) != 0 && string.Compare(lang, "ko", true) != 0 && string.Compare(lang, "ja", true) != 0)
					{
						str = assembly.GetManifestResourceStream(name + ".resources");
					}
				}
			}
			if (str == null)
			{
				Assembly satelliteAssembly = GetSatelliteAssembly(assembly, cultureName);
				if (satelliteAssembly != null)
				{
					string name = FindResourceName(satelliteAssembly, resName);
					if (name != null)
					{
						str = satelliteAssembly.GetManifestResourceStream(name + ".resources");
					}
				}
			}
			return str;
		}

		//---------------------------------------------------------------------------------------------------
		// Create new ResourceSet for specified URI and culture
		private static ResourceSet GetC1BuiltinResourceSet(Type stringsType, string cultureName)
		{
			// The lock covers the whole lookup, so two threads cannot both miss and then Add the
			// same culture key, which would make Dictionary.Add throw.
			lock (s_C1BuiltinResourceSets)
			{
				ResourceSet resSet;
				Dictionary<string, ResourceSet> resCache;
				if (s_C1BuiltinResourceSets.TryGetValue(stringsType, out resCache))
				{
					if (resCache.TryGetValue(cultureName, out resSet))
					{
						return resSet;
					}
				}
				else
				{
					resCache = new Dictionary<string, ResourceSet>();
					s_C1BuiltinResourceSets.Add(stringsType, resCache);
				}
				Stream str = GetC1BuiltinResourceStream(stringsType.FullName, stringsType.Assembly, cultureName);
				if (str == null)
				{
					// Misses are cached as null, so the search runs at most once per type and
					// culture.
					resCache.Add(cultureName, null);
					return null;
				}
				resSet = new ResourceSet(str);
				resCache.Add(cultureName, resSet);
				return resSet;
			}
		}
		//---------------------------------------------------------------------------------------------------
		// Create new ResourceSet for specified URI and culture
		private static ResourceSet GetC1LocalizableResourceSet(Type stringsType, string cultureName)
		{
			lock (s_C1LocalizableResourceSets)
			{
				ResourceSet resSet;
				Dictionary<string, ResourceSet> resCache;
				if (s_C1LocalizableResourceSets.TryGetValue(stringsType, out resCache))
				{
					if (resCache.TryGetValue(cultureName, out resSet))
					{
						return resSet;
					}
				}
				else
				{
					resCache = new Dictionary<string, ResourceSet>();
					s_C1LocalizableResourceSets.Add(stringsType, resCache);
				}
				// searchInSatelliteOnly is true, so only the satellite assembly of the strings
				// type's assembly is searched.
				Stream str = GetResourceStream(stringsType.FullName, stringsType.Assembly, cultureName, true);
				if (str == null)
				{
					resCache.Add(cultureName, null);
					return null;
				}
				resSet = new ResourceSet(str);
				resCache.Add(cultureName, resSet);
				return resSet;
			}
		}
		//---------------------------------------------------------------------------------------------------
		// Create new ResourceSet for specified URI and culture
		private static ResourceSet GetDefaultResourceSet(Type stringsType, string cultureName)
		{
			lock (s_ResourceSets)
			{
				ResourceSet resSet;
				Dictionary<string, ResourceSet> resCache;
				if (s_ResourceSets.TryGetValue(stringsType, out resCache))
				{
					if (resCache.TryGetValue(cultureName, out resSet))
					{
						return resSet;
					}
				}
				else
				{
					resCache = new Dictionary<string, ResourceSet>();
					s_ResourceSets.Add(stringsType, resCache);
				}
				// search in entry assembly first
				Assembly entryAssembly = Assembly.GetEntryAssembly();
				// Returns without caching, so a later call with an entry assembly present tries
				// again.
				if (entryAssembly == null) 
				{
					return null;
				}
				// First tries resources named after the strings type's assembly, then those named
				// after the type's full name, both inside the entry assembly.
				Stream str = GetResourceStream(stringsType.Assembly.GetName().Name, entryAssembly, cultureName, false);
				if (str == null)
				{
					str = GetResourceStream(stringsType.FullName, entryAssembly, cultureName, false);
					if (str == null)
					{
						resCache.Add(cultureName, null);
						return null;
					}
				}
				resSet = new ResourceSet(str);
				resCache.Add(cultureName, resSet);
				return resSet;
			}
		}

		//---------------------------------------------------------------------------------------------------
		// Get the name of the parent culture
		private static string GetParentCulture(string cultureName)
		{
			// Returns null at the top of the chain, where the invariant culture is its own parent,
			// and for invalid names. A "zh-" culture whose parent is invariant goes to "zh" first,
			// and "zh" goes to "", so both walks gain a "zh" step.
			if(cultureName == "zh")
			{
				return CultureInfo.InvariantCulture.Name;
			}
			CultureInfo ci = GetCulture(cultureName);
			if (ci == null)
			{
				return null;
			}
			CultureInfo parentCi = ci.Parent;
			if (ci.Equals(parentCi))
			{
				return null;
			}
			if (parentCi == CultureInfo.InvariantCulture && ci.Name.StartsWith("zh-"))
			{
				return "zh";
			}
			return parentCi.Name;
		}
		//---------------------------------------------------------------------------------------------------
		private static object GetNestedObject(object c, string memberName)
		{
			// Fields are searched before properties, including non-public instance members. An
			// "m_" prefix is ignored, so "btnOk" also finds "m_btnOk". The result is null when
			// nothing matches or the member holds null.
			Type type = c.GetType();
			foreach (FieldInfo fi in type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
			{
				string name = fi.Name;
				if (name.StartsWith("m_")) { name = name.Substring(2); }
				if (name == memberName) { return fi.GetValue(c); }
			}
			foreach (PropertyInfo pi in type.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
			{
				string name = pi.Name;
				if (name.StartsWith("m_")) { name = name.Substring(2); }
				if (name == memberName) { return pi.GetValue(c, null); }
			}
			return null;
		}
		//---------------------------------------------------------------------------------------------------
		private static void SetPropertyValue(object c, string memberName, object value)
		{
			// Only public, writable instance properties are matched; the value is the resource
			// string, so a property of another type makes SetValue throw.
			PropertyInfo[] props =
				c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
			foreach (PropertyInfo pi in props)
			{
				if (!pi.CanWrite || pi.Name != memberName) { continue; }
				pi.SetValue(c, value, null);
				break;
			}
		}
		#endregion
	}
}
