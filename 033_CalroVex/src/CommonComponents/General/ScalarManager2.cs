using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Singleton catalogue of scalar definitions, keyed by Id, with a second index from lower-cased
	/// name to Id. The two dictionaries must be kept in step by Add and Remove.
	/// </summary>
	public sealed class ScalarManager2
	{
		public const string DisplayableMarker = "#";

		public static ScalarManager2 Instance { get { return instance; } }

		public List<Guid> DisplayableIds
		{
			get
			{
				var result = new List<Guid>();

				foreach (var scalar in scalars.Values)
				{
					if (scalar.IsDisplayable)
						result.Add(scalar.Id);
				}

				return result;
			}
		}

		static readonly ScalarManager2 instance = new ScalarManager2();

		Dictionary<Guid, ScalarDefinition> scalars = new Dictionary<Guid, ScalarDefinition>();
		/// <summary>
		/// Keys are always stored lower-cased, so name lookups ignore case; "Temp#C" and "temp#c"
		/// share one entry.
		/// </summary>
		Dictionary<string, Guid> names = new Dictionary<string, Guid>();

		/// <summary>
		/// Explicitly make this private in order to enforce singleton pattern.  This should not be publicly instantiated.
		/// </summary>
		ScalarManager2()
		{
			var assembly = System.Reflection.Assembly.GetExecutingAssembly();
			// If the resource name does not match, the stream is null and Load fails inside the
			// type initializer, so the first use of Instance throws.
			var stream = assembly.GetManifestResourceStream("CalroVex.Common.General.Scalars.xml");
			LoadFromResources(stream);
		}

		public Scalar Create(Guid scalarId)
		{
			Scalar sv = null;
			// Returns null for an unknown Id rather than throwing.
			if (scalars.ContainsKey(scalarId))
			{
				sv = scalars[scalarId].CreateScalar();
			}

			return sv;
		}

		public ScalarDefinition GetScalarDefinition(Guid scalarId)
		{
			ScalarDefinition definition;
			if (scalars.TryGetValue(scalarId, out definition))
				return definition;

			return null;
		}

		public bool Remove(Guid scalarId)
		{
			var result = false;
			if (scalars.ContainsKey(scalarId))
			{
				var sca = scalars[scalarId];
				// The name entry is removed only after the Id entry is gone; a scalar without a
				// name has no name entry, so the Id removal alone decides the result.
				result = scalars.Remove(scalarId);
				if (result && !string.IsNullOrEmpty(sca.Name))
					result = names.Remove(sca.Name.ToLower());
			}

			return result;
		}

		public void Append(string name, Guid scalarId, ValueStorageType type, SuperValueType superValueType, bool isFixedType, Guid variableId, Guid rangeId, bool visible, bool isFixedVariable, bool editable)
		{	
			var scalar = new ScalarDefinition(name, scalarId, type, superValueType, isFixedType, variableId, rangeId, visible, isFixedVariable, editable);
			Add(scalar);
		}

		public void Append(Guid scalarId, ValueStorageType type, SuperValueType superValueType, bool isFixedType)
		{
			Append(null, scalarId, type, superValueType, isFixedType, Guid.Empty, Guid.Empty, true, true, false);
		}

		public void Append(Guid scalarId, ValueStorageType type)
		{
			Append(null, scalarId, type, SuperValueType.Value, true, Guid.Empty, Guid.Empty, true, true, false);
		}

		public void Append(Guid scalarId, ValueStorageType type, Guid variableId)
		{
			Append(null, scalarId, type, SuperValueType.Value, true, variableId, Guid.Empty, true, true, false);
		}

		public void Append(string name, Guid scalarId, ValueStorageType type, Guid variableId)
		{
			Append(name, scalarId, type, SuperValueType.Value, true, variableId, Guid.Empty, true, true, false);
		}

		public bool Contains(Guid scalarId)
		{
			return scalars.ContainsKey(scalarId);
		}

		public Guid Lookup(string name)
		{
			// Throws on a null name; Guid.Empty is the "not found" value, so Contains(string)
			// relies on no scalar being registered under Guid.Empty.
			var key = name.ToLower();
			return names.ContainsKey(key) ? names[key] : Guid.Empty;
		}

		public bool Contains(string name)
		{
			return Lookup(name) != Guid.Empty;
		}

		/// <summary>
		/// Add a scalar to the scalars dictionary and the names dictionary
		/// THis may throw an exception if there are collisions, so those need to be caught in the
		/// calling code
		/// </summary>
		public void Add(ScalarDefinition scalar)
		{
			// A duplicate Id is silently ignored. A new Id whose name is already taken throws
			// before the Id entry is added, so neither dictionary takes it.
			if (!Contains(scalar.Id))
			{
				if (!string.IsNullOrEmpty(scalar.Name))
					names.Add(scalar.Name.ToLower(), scalar.Id);	// may throw if name is present
				scalars.Add(scalar.Id, scalar);
			}
		}

		/// <summary>
		/// If the scalarId is not present, look for a displayable scalar with the same name and units.
		/// If one exists, return its Id, or false when its storage type differs; otherwise add the scalar (calls Append).
		/// </summary>
		public bool FindOrAppendDisplayable(string scalarName, string scalarUnits, ValueStorageType storageType, Guid scalarId, out Guid newScalarId, out string message)
		{
			message = null;
			newScalarId = scalarId;

			if (!Contains(scalarId))
			{
				// Build up a Displayable name and see if it's already there
				var name = string.Format("{0}#{1}", scalarName, scalarUnits);
				if (Lookup(name) != Guid.Empty)
				{
					// it's a dup - then check that the type is correct
					var existingScalarDef = GetScalarDefinition(names[name.ToLower()]);
					if (existingScalarDef.StorageType != storageType)
					{
						message = Resources.ScalarManager2_FindOrAppendDisplayable_Can_t_add_scalar__duplicate_with_different_storage_type_exists_;
					}
					else
					{
						// return the previously stored id
						newScalarId = existingScalarDef.Id;		// return the scalar's Id
					}
				}
				else
				{
					// A null message is the success signal, so leaving message null on every other
					// path is what makes the method return true.
					Append(name, scalarId, storageType, scalarId);
				}
			}

			return message == null;
		}


		public bool IsDisplayable(string name)
		{
			return (!string.IsNullOrEmpty(name) && name.Contains(DisplayableMarker));
		}

		public string DisplayableName(string name)
		{
			// The split uses the first marker. For "A#B#C", the name is "A" and the units are
			// "B#C".
			return IsDisplayable(name)? name.Substring(0, name.IndexOf(DisplayableMarker)) : null;
		}

		public string DisplayableUnits(string name)
		{
			return IsDisplayable(name) ? name.Substring(name.IndexOf(DisplayableMarker) + 1) : null;
		}

		public void LoadFromFile(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			// External DTDs and entities are not resolved for files. The embedded resource load
			// does not set this.
			doc.XmlResolver = null;
			doc.Load(fileName);
			Load(doc);
		}

		public void LoadFromResources(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			Load(doc);
		}

		// "private" methods

		private void Load(XmlDocument doc)
		{
			// A wrong root element or an empty document loads nothing, with no error.
			if (doc.DocumentElement.Name != "Document")
				return;
			if (!doc.DocumentElement.HasChildNodes)
				return;

			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				if (node.Name == "Scalars")
				{
					if (!node.HasChildNodes)
						continue;   // there's nothing to do here

					LoadScalars(node);
				}
			}
		}

		void LoadScalars(System.Xml.XPath.IXPathNavigable node)
		{
			var navigator = node.CreateNavigator();
			if (navigator.HasChildren)
			{
				if (navigator.MoveToFirstChild())
				{
					do
					{
						// Only non-empty "Scalar" elements are read; others are skipped. A name
						// clash in Add propagates out of loading.
						if (navigator.Name == "Scalar")
						{
							if (navigator.HasChildren)
							{
								var sd = new ScalarDefinition();
								sd.Load(navigator);
								Add(sd);
							}
						}
					}
					while (navigator.MoveToNext());

					// Returns the navigator to the "Scalars" element after the sibling walk.
					navigator.MoveToParent();
				}
			}
		}
		
	}
}
