/********************************************
 * CustomEventType
 * CustomEventType is not itself an event but defines
 * a type of custom event for an agent on a client.
 * For example, it defines a schema for Log Events
 * and a table to put them in. Other agents or modules
 * can report an event of this format/type which will
 * appear and be saved in the DB. This class will define
 *  the type.
 */

using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
	/// <summary>
	/// Summary description for CustomEventType.
	/// </summary>
	[Serializable]
	public class CustomEventType
	{
		/// <summary>
		/// The unique identifier for this type
		/// </summary>
		public Guid TypeGuid { get; private set; }
		
		/// <summary>
		/// The name of this type
		/// </summary>
		public string Name {get; set;}
		
		/// <summary>
		/// The name of this schema where the table
		/// for this type will be stored.
		/// </summary>
		public string Schema {get; set;}

		/// <summary>
		/// A dictionary of attribute Names
		/// (KEY)  with defined types
		/// (CustomEventAttributeType VALUE)
		/// </summary>
        private Dictionary<string, CustomEventAttributeType> attributeTypes;

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomEventType()
        {
            // Every call makes a new TypeGuid. Name and Schema stay null until set, and
            // QualifiedTableName then gives "[].[]".
            this.TypeGuid = Guid.NewGuid();
            this.attributeTypes = new Dictionary<string, CustomEventAttributeType>();
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="typeGuid">The unique identifier for this type that corresponds to the CustomEventActionType.EventTypeGuid</param>
        /// <param name="name">The name of this type</param>
        /// <param name="schema">The schema name under which to store the table for this type</param>
        public CustomEventType(Guid typeGuid,  string name, string schema)
		{
			this.TypeGuid = typeGuid;
			this.Name = name;
			this.Schema = schema;
            this.attributeTypes = new Dictionary<string, CustomEventAttributeType>();
        }
		
		/// <summary>
		/// This method returns a list of all attributes of this custom event type
		/// </summary>
		/// <returns>list of attributes of this type</returns>
        public List<CustomEventAttributeType> GetAttributes() {
            // Returns a new list, so adding to or removing from it leaves this type unchanged. The
            // order follows the dictionary's enumeration, which Dictionary does not promise to
            // match insertion order.
            return new List<CustomEventAttributeType>(attributeTypes.Values); 
		}

        /// <summary>
        /// Returns a dictionary of all attributes of this custom event type
        /// </summary>
        /// <returns>A dictionary of all attributes of this custom event type</returns>
        public Dictionary<string, CustomEventAttributeType> GetAttributesDictionary()
        {
            // Returns the live dictionary, not a copy: changes made through it change this type's
            // attributes directly, unlike GetAttributes.
            return this.attributeTypes;
        }

        /// <summary>
        /// Adds an attribute type to this custom event type. 
        /// </summary>
        /// <param name="toAdd">Attribute type to add to this custom event type</param>
        public void AddAttribute(CustomEventAttributeType toAdd) {
			// Attributes are keyed by Name with the default case-sensitive comparer. A second
			// attribute with the same name throws ArgumentException, and a null Name throws
			// ArgumentNullException.
			attributeTypes.Add(toAdd.Name, toAdd);
		}
		
		/// <summary>
		/// Returns the table name qualified with the schema 
		/// the table is stored under: Schema.TableName
		/// </summary>
		public string QualifiedTableName 
		{
			get {
				return GetQualifiedTableName(Schema, Name);
			}
		}
		
		/// <summary>
		/// Returns a table name qualified with the passed in schemaName: SchemaName.TableName
		/// </summary>
		/// <param name="schemaName">the name of the schema to qualify a table name with</param>
		/// <param name="tableName">the name of the table</param>
		/// <returns>the table qualified name SchemaName.TableName</returns>
		public static string GetQualifiedTableName(string schemaName, string tableName) {
			// Wraps each part in brackets as given, for example ("dbo", "LogEvents") gives
			// "[dbo].[LogEvents]"; a null part gives empty brackets.
			return "[" + schemaName + "].[" + tableName + "]";
		}
		
	}
}
