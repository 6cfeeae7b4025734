/*
 * Uses reflection to fill the public fields of a subclass from a JSON object, matching each field
 * name to a key. The constructor runs Parse, which calls the overridable Clear hook first. It then
 * converts strings, integers, floats, longs, booleans, string and int arrays, lists, string-keyed
 * dictionaries and nested entities, recursing into nested entities. Field types outside these
 * cases keep their current values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;
using UnityEngine;


/// <summary>
/// GameService의 모든 Model은 BaseEntity를 상속받아 context을 파싱하며,
/// string, Int, float, IList, IDictionary에 대해서 Override하였다.
/// </summary>
namespace GameService
{
	public class BaseEntity
	{
		/// <summary>
		/// Derived field initializers have already run when this base constructor calls Parse. List
		/// and dictionary fields must therefore be created in initializers, and assignments in a
		/// derived constructor body overwrite the parsed values.
		/// </summary>
		public BaseEntity(JSONNode inData = null)
		{
			Parse(inData);
		}
		
		/// <summary>
		/// Runs at the start of each non-null Parse. Lists and dictionaries are only ever added to,
		/// so emptying them between parses is left to overrides.
		/// </summary>
		public virtual void Clear() {}
		
		public virtual void Parse ( JSONNode inData )
		{
			if (inData == null) return;
			
			Clear();
			
			var type = GetType();
			
			// Only public fields are visited. The type code picks the conversion, and codes
			// without a case, such as Double, are skipped.
			var fields = type.GetFields();
			
			foreach (var field in fields)
			{
				TypeCode code = Type.GetTypeCode (field.FieldType);
				
				switch (code)
				{
				case TypeCode.String:
					// Scalar fields change only when the key is present, so absent keys keep their
					// earlier values.
					if (inData.ContainsKey (field.Name))
						field.SetValue (this, (string)inData[field.Name]);
					break;
				case TypeCode.UInt32:
					if (inData.ContainsKey (field.Name))
						field.SetValue (this, (uint)inData[field.Name].AsInt);
					break;
				case TypeCode.Int32:
					if (inData.ContainsKey (field.Name))
						field.SetValue (this, inData[field.Name].AsInt);
					break;
				case TypeCode.Single:
					if (inData.ContainsKey (field.Name))
						field.SetValue (this, inData[field.Name].AsFloat);
					break;
				case TypeCode.Int64 :
					if (inData.ContainsKey (field.Name))
						field.SetValue (this, (long)inData[field.Name].AsDouble);
					break;
				case TypeCode.Boolean :
					if (inData.ContainsKey (field.Name))
						field.SetValue (this, inData[field.Name].AsBool);
					break;
				case TypeCode.Object :

					if (field.FieldType.IsArray)
					{
						// Unlike scalars, a missing or non-array key makes AsArray yield null, and
						// the array field is then set to null.
						var jArray = inData[field.Name].AsArray;

						if (jArray == null)
						{
							field.SetValue (this, null);
							break;
						}

						var fullName = field.FieldType.FullName;

						// Only string[] and int[] are filled; other array types keep their current
						// value.
						switch (fullName)
						{
							case "System.String[]":
								var sArray = new string[jArray.Count];

								for (int i=0; i<jArray.Count; ++i)
									sArray[i] = (string) jArray[i];

								field.SetValue(this, sArray);
								break;
							case "System.Int32[]":
								var iArray = new int[jArray.Count];

								for (int i=0; i<jArray.Count; ++i)
									iArray[i] = jArray[i].AsInt;

								field.SetValue(this, iArray);
							break;
						}

					}
					else if (field.FieldType.IsGenericType)
					{
						var temp = field.FieldType.GetGenericTypeDefinition();

						if (temp == typeof(List<>))
						{
							var jArray = inData[field.Name].AsArray;
							
							var type00 = field.FieldType.GetGenericArguments();
							
							var type0 = type00[0];
							
							// A missing or non-array key leaves the list unchanged.
							if (jArray == null)
								break;
							
							if (type0.Name == "String")
							{
								// The list must already exist, because a null field would make Add
								// throw.
								var self = field.GetValue(this) as List<string>;
								
								foreach (JSONNode node in jArray)
									self.Add (node.Value);
							}
							else if (type0.Name == "Int32")
							{
								var self = field.GetValue(this) as List<int>;
								
								foreach (JSONNode node in jArray)
									self.Add (node.AsInt);
							}
							else if (type0.Name == "Int64")
							{
								var self = field.GetValue(this) as List<long>;
								
								foreach (JSONNode node in jArray)
									self.Add (node.AsLong);
							}
						}
						else if (temp.Name == typeof(Dictionary<int, int>).Name)
						{
							// Reached for any generic type whose definition has the same name as
							// Dictionary; only string keys with string, int or long values are
							// filled.
							var type01 = field.FieldType.GetGenericArguments();
							var type2 = type01[0];
							var type3 = type01[1];

							if (type2.Name == "String" && type3.Name == "String")
							{
								var self = field.GetValue(this) as Dictionary<string, string>;
								
								// JSON keys overwrite existing entries or are added, and keys
								// absent from the JSON stay. For example, existing {a:1} with JSON
								// {b:2} yields {a:1, b:2}.
								foreach (string key in (inData[field.Name].Keys))
								{
									if (self.ContainsKey (key))
										self[key] = inData[field.Name][key].Value;
									else
										self.Add (key, inData[field.Name][key].Value);
								}
							}
							else if (type2.Name == "String" && type3.Name == "Int32")
							{
								var self = field.GetValue(this) as Dictionary<string, int>;
								
								foreach (string key in (inData[field.Name].Keys))
								{
									if (self.ContainsKey (key))
										self[key] = inData[field.Name][key].AsInt;
									else
										self.Add (key, inData[field.Name][key].AsInt);
								}
							}
							else if (type2.Name == "String" && type3.Name == "Int64")
							{
								var self = field.GetValue(this) as Dictionary<string, long>;
								
								foreach (string key in (inData[field.Name].Keys))
								{
									if (self.ContainsKey (key))
										self[key] = inData[field.Name][key].AsLong;
									else
										self.Add (key, inData[field.Name][key].AsLong);
								}
							}
						}
						
					}
					else
					{
						// A nested entity is parsed in place, or created when the field is null.
						if (typeof(BaseEntity).IsAssignableFrom(field.FieldType)) {
							
							var self = (BaseEntity)field.GetValue (this);
							
							if (self != null)
							{
								self.Parse(inData[field.Name]);
							}
							else
							{
								// The new entity is built through a constructor that takes the
								// JSON node, so nested types need one that accepts a single
								// JSONNode argument.
								self = (BaseEntity)Activator.CreateInstance(field.FieldType, new object[] { inData[field.Name] });
								field.SetValue(this, self);
							}
						}
					}
					break;
				}
			}
		}
	}
}
