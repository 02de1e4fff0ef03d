using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using LANRITOR.Common;
using LANRITOR.DataAccess.Sql;

namespace Midalin.MW.OM.DataAccess
{
    /// <summary>
    /// Managed element types and their attribute types in the on-site manager's compact database,
    /// through SqlHelperGeneric. Same tables and rules as the SQL Server provider, written as one
    /// statement per command since SQL Server Compact runs no batches.
    /// </summary>
    public class SqlCeManagedElementDataProvider
    {
        private const string SelectTypes = "SELECT * FROM [ManagedElementType]";
        private const string SelectAttributeTypes = "SELECT * FROM [ManagedElementAttributeType] WHERE [ManagedElementTypeGuid] IN (SELECT [ManagedElementTypeGuid] FROM [ManagedElementType]";

        private static DbParameter Parameter(string name, object value)
        {
            return SqlHelperGeneric.CreateDbParameter(name, value);
        }

        private static string Text(object value)
        {
            return value == DBNull.Value ? null : (string)value;
        }

        /// <summary>
        /// Reads the types matching the filter, each with its attribute types.
        /// </summary>
        private List<ManagedElementType> ReadTypes(string filter, Func<DbParameter[]> parameters)
        {
            DataTable types = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(SelectTypes + filter, parameters())).Tables[0];
            DataTable attributes = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(SelectAttributeTypes + filter + ")", parameters())).Tables[0];

            List<ManagedElementType> results = new List<ManagedElementType>();
            foreach (DataRow row in types.Rows)
            {
                Guid typeGuid = (Guid)row["ManagedElementTypeGuid"];
                ManagedElementType met = new ManagedElementType(typeGuid, (string)row["TypeName"], (bool)row["IsSingleInstance"], (bool)row["IsForSite"]);
                met.TableName = Text(row["TableName"]);
                met.SchemaName = Text(row["SchemaName"]);
                met.ManagedElementGuidColumnName = Text(row["ManagedElementGuidColumnName"]);
                foreach (DataRow attribute in attributes.Rows)
                {
                    if ((Guid)attribute["ManagedElementTypeGuid"] != typeGuid)
                        continue;
                    met.AddManagedElementAttributeType(new ManagedElementAttributeType((Guid)attribute["ManagedElementAttributeTypeGuid"],
                        typeGuid, (string)attribute["AttributeName"], (bool)attribute["IsKey"], (bool)attribute["IsMonitored"],
                        (bool)attribute["IsArray"], (string)attribute["DataType"], Text(attribute["SqlDataType"])));
                }
                results.Add(met);
            }
            return results;
        }

        public ManagedElementType GetManagedElementType(Guid managedElementTypeGuid)
        {
            List<ManagedElementType> metList = ReadTypes(" WHERE [ManagedElementTypeGuid] = @ManagedElementTypeGuid",
                () => new[] { Parameter("@ManagedElementTypeGuid", managedElementTypeGuid) });
            if (metList.Count == 0)
                throw new ManagedElementTypeMissingException("Guid not found in ManagedElementType table: " + managedElementTypeGuid.ToString());
            return metList[0];
        }

        public List<ManagedElementType> GetManagedElementTypes(string schemaName)
        {
            return ReadTypes(" WHERE [SchemaName] = @SchemaName", () => new[] { Parameter("@SchemaName", schemaName) });
        }

        public ManagedElementType GetManagedElementType(string schemaName, string tableName)
        {
            List<ManagedElementType> metList = ReadTypes(" WHERE [SchemaName] = @SchemaName AND [TableName] = @TableName",
                () => new[] { Parameter("@SchemaName", schemaName), Parameter("@TableName", tableName) });
            if (metList.Count == 0)
                throw new ManagedElementTypeMissingException("Managed Element Type not found schemaName: " + schemaName + " tableName: " + tableName);
            return metList[0];
        }

        /// <summary>
        /// Writes the type row, then each of its attribute types stamped with the type's guid.
        /// </summary>
        public void InsertManagedElementType(ManagedElementType managedElementType)
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                @"INSERT INTO [ManagedElementType]
                    ([ManagedElementTypeGuid], [TypeName], [IsSingleInstance], [IsForSite], [TableName], [ManagedElementGuidColumnName], [ME2CategoryID], [SchemaName])
                VALUES
                    (@ManagedElementTypeGuid, @TypeName, @IsSingleInstance, @IsForSite, @TableName, @ManagedElementGuidColumnName, @ME2CategoryID, @SchemaName)",
                Parameter("@ManagedElementTypeGuid", managedElementType.ManagedElementTypeGuid),
                Parameter("@TypeName", managedElementType.TypeName),
                Parameter("@IsSingleInstance", managedElementType.IsSingleInstance),
                Parameter("@IsForSite", managedElementType.IsForSite),
                Parameter("@TableName", managedElementType.TableName),
                Parameter("@ManagedElementGuidColumnName", managedElementType.ManagedElementGuidColumnName),
                Parameter("@ME2CategoryID", managedElementType.Category),
                Parameter("@SchemaName", managedElementType.SchemaName)));

            foreach (var attribute in managedElementType.GetManagedElementAttributeTypes())
            {
                attribute.ManagedElementTypeGuid = managedElementType.ManagedElementTypeGuid;
                InsertManagedElementAttributeType(attribute);
            }
        }

        /// <summary>
        /// Updates the type row and each stored attribute type; the category is not changed.
        /// </summary>
        public void UpdateManagedElementType(ManagedElementType managedElementType)
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                @"UPDATE [ManagedElementType] SET [TypeName] = @TypeName, [IsSingleInstance] = @IsSingleInstance, [TableName] = @TableName,
                    [ManagedElementGuidColumnName] = @ManagedElementGuidColumnName, [SchemaName] = @SchemaName
                WHERE [ManagedElementTypeGuid] = @ManagedElementTypeGuid",
                Parameter("@ManagedElementTypeGuid", managedElementType.ManagedElementTypeGuid),
                Parameter("@TypeName", managedElementType.TypeName),
                Parameter("@IsSingleInstance", managedElementType.IsSingleInstance),
                Parameter("@TableName", managedElementType.TableName),
                Parameter("@ManagedElementGuidColumnName", managedElementType.ManagedElementGuidColumnName),
                Parameter("@SchemaName", managedElementType.SchemaName)));

            foreach (var attribute in managedElementType.GetManagedElementAttributeTypes())
                UpdateManagedElementAttributeType(attribute);
        }

        /// <summary>
        /// Attribute types go first, since they are found through the type row.
        /// </summary>
        public void DeleteManagedElementType(string schemaName, string tableName)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();
            queryList.Add(@"DELETE FROM [ManagedElementAttributeType] WHERE [ManagedElementTypeGuid] IN
                (SELECT [ManagedElementTypeGuid] FROM [ManagedElementType] WHERE [SchemaName] = @SchemaName AND [TableName] = @TableName)",
                new[] { Parameter("@SchemaName", schemaName), Parameter("@TableName", tableName) });
            queryList.Add("DELETE FROM [ManagedElementType] WHERE [SchemaName] = @SchemaName AND [TableName] = @TableName",
                new[] { Parameter("@SchemaName", schemaName), Parameter("@TableName", tableName) });
            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }

        public void DeleteManagedElementTypes(string schemaName)
        {
            ParameterizedQueryList queryList = new ParameterizedQueryList();
            queryList.Add(@"DELETE FROM [ManagedElementAttributeType] WHERE [ManagedElementTypeGuid] IN
                (SELECT [ManagedElementTypeGuid] FROM [ManagedElementType] WHERE [SchemaName] = @SchemaName)",
                Parameter("@SchemaName", schemaName));
            queryList.Add("DELETE FROM [ManagedElementType] WHERE [SchemaName] = @SchemaName", Parameter("@SchemaName", schemaName));
            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }

        /// <summary>
        /// An empty guid is replaced by a new one, written back to the object.
        /// </summary>
        public void InsertManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType)
        {
            if (managedElementAttributeType.ManagedElementAttributeTypeGuid == Guid.Empty)
                managedElementAttributeType.ManagedElementAttributeTypeGuid = Guid.NewGuid();

            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                @"INSERT INTO [ManagedElementAttributeType]
                    ([ManagedElementAttributeTypeGuid], [ManagedElementTypeGuid], [AttributeName], [IsKey], [IsMonitored], [DataType], [IsArray], [SqlDataType], [DataLength], [IsIdentity], [IsPKMember])
                VALUES
                    (@ManagedElementAttributeTypeGuid, @ManagedElementTypeGuid, @AttributeName, @IsKey, @IsMonitored, @DataType, @IsArray, @SqlDataType, @DataLength, 0, 0)",
                AttributeTypeParameters(managedElementAttributeType)));
        }

        public void UpdateManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType)
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                @"UPDATE [ManagedElementAttributeType] SET [AttributeName] = @AttributeName, [IsKey] = @IsKey, [IsMonitored] = @IsMonitored,
                    [DataType] = @DataType, [IsArray] = @IsArray, [SqlDataType] = @SqlDataType, [DataLength] = @DataLength
                WHERE [ManagedElementAttributeTypeGuid] = @ManagedElementAttributeTypeGuid",
                AttributeTypeParameters(managedElementAttributeType)));
        }

        public void DeleteManagedElementAttributeType(Guid managedElementAttributeTypeGuid)
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                "DELETE FROM [ManagedElementAttributeType] WHERE [ManagedElementAttributeTypeGuid] = @ManagedElementAttributeTypeGuid",
                Parameter("@ManagedElementAttributeTypeGuid", managedElementAttributeTypeGuid)));
        }

        private static DbParameter[] AttributeTypeParameters(ManagedElementAttributeType attributeType)
        {
            return new[]
            {
                Parameter("@ManagedElementAttributeTypeGuid", attributeType.ManagedElementAttributeTypeGuid),
                Parameter("@ManagedElementTypeGuid", attributeType.ManagedElementTypeGuid),
                Parameter("@AttributeName", attributeType.AttributeName),
                Parameter("@IsKey", attributeType.IsKey),
                Parameter("@IsMonitored", attributeType.IsMonitored),
                Parameter("@DataType", attributeType.DataType),
                Parameter("@IsArray", attributeType.IsArray),
                Parameter("@SqlDataType", attributeType.SqlDataType),
                Parameter("@DataLength", attributeType.DataLength)
            };
        }
    }
}
