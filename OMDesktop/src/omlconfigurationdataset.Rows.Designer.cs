using System;
using System.CodeDom.Compiler;

namespace LANRITOR.OM.Desktop
{
    public partial class omlconfigurationdataset : System.Data.DataSet
    {
        public partial class tickettitleRow : System.Data.DataRow
        {
            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public actionticketRow actionticketRow
            {
                get => (actionticketRow)(GetParentRow(Table.ParentRelations["actionticket_tickettitle"]));
                set => SetParentRow(value, Table.ParentRelations["actionticket_tickettitle"]);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Isactionticket_IdNull()
            {
                return IsNull(tabletickettitle.actionticket_IdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void Setactionticket_IdNull()
            {
                this[tabletickettitle.actionticket_IdColumn] = System.Convert.DBNull;
            }
        }

        public class ticketpriorityRow : System.Data.DataRow
        {
            private ticketpriorityDataTable tableticketpriority;

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal ticketpriorityRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                tableticketpriority = (ticketpriorityDataTable)Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string priority
            {
                get => (string)this[tableticketpriority.priorityColumn];
                set => this[tableticketpriority.priorityColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool hide
            {
                get => (bool)this[tableticketpriority.hideColumn];
                set => this[tableticketpriority.hideColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int actionticket_Id
            {
                get {
                    try
                    {
                        return (int)this[tableticketpriority.actionticket_IdColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'actionticket_Id' in table 'ticketpriority' is DBNull.", e);
                    }
                }
                set => this[tableticketpriority.actionticket_IdColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public actionticketRow actionticketRow
            {
                get => (actionticketRow)(GetParentRow(Table.ParentRelations["actionticket_ticketpriority"]));
                set => SetParentRow(value, Table.ParentRelations["actionticket_ticketpriority"]);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Isactionticket_IdNull()
            {
                return IsNull(tableticketpriority.actionticket_IdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void Setactionticket_IdNull()
            {
                this[tableticketpriority.actionticket_IdColumn] = System.Convert.DBNull;
            }
        }

        public class ticketcategoryRow : System.Data.DataRow
        {
            private ticketcategoryDataTable tableticketcategory;

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal ticketcategoryRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                tableticketcategory = (ticketcategoryDataTable)Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string category
            {
                get => (string)this[tableticketcategory.categoryColumn];
                set => this[tableticketcategory.categoryColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool hide
            {
                get => (bool)this[tableticketcategory.hideColumn];
                set => this[tableticketcategory.hideColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int actionticket_Id
            {
                get {
                    try
                    {
                        return (int)this[tableticketcategory.actionticket_IdColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'actionticket_Id' in table 'ticketcategory' is DBNull.", e);
                    }
                }
                set => this[tableticketcategory.actionticket_IdColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public actionticketRow actionticketRow
            {
                get => (actionticketRow)(GetParentRow(Table.ParentRelations["actionticket_ticketcategory"]));
                set => SetParentRow(value, Table.ParentRelations["actionticket_ticketcategory"]);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Isactionticket_IdNull()
            {
                return IsNull(tableticketcategory.actionticket_IdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void Setactionticket_IdNull()
            {
                this[tableticketcategory.actionticket_IdColumn] = System.Convert.DBNull;
            }
        }

        public class ticketseverityRow : System.Data.DataRow
        {
            private ticketseverityDataTable tableticketseverity;

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal ticketseverityRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                tableticketseverity = (ticketseverityDataTable)Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string severity
            {
                get => (string)this[tableticketseverity.severityColumn];
                set => this[tableticketseverity.severityColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool hide
            {
                get => (bool)this[tableticketseverity.hideColumn];
                set => this[tableticketseverity.hideColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int actionticket_Id
            {
                get {
                    try
                    {
                        return (int)this[tableticketseverity.actionticket_IdColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'actionticket_Id' in table 'ticketseverity' is DBNull.", e);
                    }
                }
                set => this[tableticketseverity.actionticket_IdColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public actionticketRow actionticketRow
            {
                get => (actionticketRow)(GetParentRow(Table.ParentRelations["actionticket_ticketseverity"]));
                set => SetParentRow(value, Table.ParentRelations["actionticket_ticketseverity"]);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Isactionticket_IdNull()
            {
                return IsNull(tableticketseverity.actionticket_IdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void Setactionticket_IdNull()
            {
                this[tableticketseverity.actionticket_IdColumn] = System.Convert.DBNull;
            }
        }

        public class ticketassignedtoRow : System.Data.DataRow
        {
            private ticketassignedtoDataTable tableticketassignedto;

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal ticketassignedtoRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                tableticketassignedto = (ticketassignedtoDataTable)Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string assignedto
            {
                get => (string)this[tableticketassignedto.assignedtoColumn];
                set => this[tableticketassignedto.assignedtoColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool hide
            {
                get => (bool)this[tableticketassignedto.hideColumn];
                set => this[tableticketassignedto.hideColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int actionticket_Id
            {
                get {
                    try
                    {
                        return (int)this[tableticketassignedto.actionticket_IdColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'actionticket_Id' in table 'ticketassignedto' is DBNull.", e);
                    }
                }
                set => this[tableticketassignedto.actionticket_IdColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public actionticketRow actionticketRow
            {
                get => (actionticketRow)(GetParentRow(Table.ParentRelations["actionticket_ticketassignedto"]));
                set => SetParentRow(value, Table.ParentRelations["actionticket_ticketassignedto"]);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Isactionticket_IdNull()
            {
                return IsNull(tableticketassignedto.actionticket_IdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void Setactionticket_IdNull()
            {
                this[tableticketassignedto.actionticket_IdColumn] = System.Convert.DBNull;
            }
        }

        public class ticketemailassignedtoRow : System.Data.DataRow
        {
            private ticketemailassignedtoDataTable tableticketemailassignedto;

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal ticketemailassignedtoRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                tableticketemailassignedto = (ticketemailassignedtoDataTable)Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool forward
            {
                get => (bool)this[tableticketemailassignedto.forwardColumn];
                set => this[tableticketemailassignedto.forwardColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool hide
            {
                get => (bool)this[tableticketemailassignedto.hideColumn];
                set => this[tableticketemailassignedto.hideColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int actionticket_Id
            {
                get {
                    try
                    {
                        return (int)this[tableticketemailassignedto.actionticket_IdColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'actionticket_Id' in table 'ticketemailassignedto' is DBNull.", e);
                    }
                }
                set => this[tableticketemailassignedto.actionticket_IdColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public actionticketRow actionticketRow
            {
                get => (actionticketRow)(GetParentRow(Table.ParentRelations["actionticket_ticketemailassignedto"]));
                set => SetParentRow(value, Table.ParentRelations["actionticket_ticketemailassignedto"]);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Isactionticket_IdNull()
            {
                return IsNull(tableticketemailassignedto.actionticket_IdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void Setactionticket_IdNull()
            {
                this[tableticketemailassignedto.actionticket_IdColumn] = System.Convert.DBNull;
            }
        }

        public class userinputRow : System.Data.DataRow
        {
            private userinputDataTable tableuserinput;

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal userinputRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                tableuserinput = (userinputDataTable)Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool requireuserinput
            {
                get => (bool)this[tableuserinput.requireuserinputColumn];
                set => this[tableuserinput.requireuserinputColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string inputprompt
            {
                get {
                    try
                    {
                        return (string)this[tableuserinput.inputpromptColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'inputprompt' in table 'userinput' is DBNull.", e);
                    }
                }
                set => this[tableuserinput.inputpromptColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string linesinbody
            {
                get {
                    try
                    {
                        return (string)this[tableuserinput.linesinbodyColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'linesinbody' in table 'userinput' is DBNull.", e);
                    }
                }
                set => this[tableuserinput.linesinbodyColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int actionticket_Id
            {
                get {
                    try
                    {
                        return (int)this[tableuserinput.actionticket_IdColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'actionticket_Id' in table 'userinput' is DBNull.", e);
                    }
                }
                set => this[tableuserinput.actionticket_IdColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public actionticketRow actionticketRow
            {
                get => (actionticketRow)(GetParentRow(Table.ParentRelations["actionticket_userinput"]));
                set => SetParentRow(value, Table.ParentRelations["actionticket_userinput"]);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsinputpromptNull()
            {
                return IsNull(tableuserinput.inputpromptColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetinputpromptNull()
            {
                this[tableuserinput.inputpromptColumn] = System.Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IslinesinbodyNull()
            {
                return IsNull(tableuserinput.linesinbodyColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetlinesinbodyNull()
            {
                this[tableuserinput.linesinbodyColumn] = System.Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Isactionticket_IdNull()
            {
                return IsNull(tableuserinput.actionticket_IdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void Setactionticket_IdNull()
            {
                this[tableuserinput.actionticket_IdColumn] = System.Convert.DBNull;
            }
        }

        public class ticketdescriptionRow : System.Data.DataRow
        {
            private ticketdescriptionDataTable tableticketdescription;

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal ticketdescriptionRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                tableticketdescription = (ticketdescriptionDataTable)Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string body
            {
                get {
                    try
                    {
                        return (string)this[tableticketdescription.bodyColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'body' in table 'ticketdescription' is DBNull.", e);
                    }
                }
                set => this[tableticketdescription.bodyColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string linesinbody
            {
                get => (string)this[tableticketdescription.linesinbodyColumn];
                set => this[tableticketdescription.linesinbodyColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool hide
            {
                get {
                    try
                    {
                        return (bool)this[tableticketdescription.hideColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'hide' in table 'ticketdescription' is DBNull.", e);
                    }
                }
                set => this[tableticketdescription.hideColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int actionticket_Id
            {
                get {
                    try
                    {
                        return (int)this[tableticketdescription.actionticket_IdColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'actionticket_Id' in table 'ticketdescription' is DBNull.", e);
                    }
                }
                set => this[tableticketdescription.actionticket_IdColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public actionticketRow actionticketRow
            {
                get => (actionticketRow)(GetParentRow(Table.ParentRelations["actionticket_ticketdescription"]));
                set => SetParentRow(value, Table.ParentRelations["actionticket_ticketdescription"]);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsbodyNull()
            {
                return IsNull(tableticketdescription.bodyColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetbodyNull()
            {
                this[tableticketdescription.bodyColumn] = System.Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IshideNull()
            {
                return IsNull(tableticketdescription.hideColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SethideNull()
            {
                this[tableticketdescription.hideColumn] = System.Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool Isactionticket_IdNull()
            {
                return IsNull(tableticketdescription.actionticket_IdColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void Setactionticket_IdNull()
            {
                this[tableticketdescription.actionticket_IdColumn] = System.Convert.DBNull;
            }
        }

        public class actionurlRow : System.Data.DataRow
        {
            private actionurlDataTable tableactionurl;

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal actionurlRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                tableactionurl = (actionurlDataTable)Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string schema
            {
                get => (string)this[tableactionurl.schemaColumn];
                set => this[tableactionurl.schemaColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string host
            {
                get => (string)this[tableactionurl.hostColumn];
                set => this[tableactionurl.hostColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int port
            {
                get => (int)this[tableactionurl.portColumn];
                set => this[tableactionurl.portColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string path
            {
                get => (string)this[tableactionurl.pathColumn];
                set => this[tableactionurl.pathColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string query
            {
                get => (string)this[tableactionurl.queryColumn];
                set => this[tableactionurl.queryColumn] = value;
            }
        }

        public partial class accountRow : System.Data.DataRow
        {
            private accountDataTable tableaccount;

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal accountRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                tableaccount = (accountDataTable)Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string username
            {
                get => (string)this[tableaccount.usernameColumn];
                set => this[tableaccount.usernameColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string password
            {
                get => (string)this[tableaccount.passwordColumn];
                set => this[tableaccount.passwordColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string role
            {
                get => (string)this[tableaccount.roleColumn];
                set => this[tableaccount.roleColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int accounts_Id
            {
                get {
                    try
                    {
                        return (int)this[tableaccount.accounts_IdColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("The value for column 'accounts_Id' in table 'account' is DBNull.", e);
                    }
                }
                set => this[tableaccount.accounts_IdColumn] = value;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public accountsRow accountsRow
            {
                get => (accountsRow)(GetParentRow(Table.ParentRelations["accounts_account"]));
                set => SetParentRow(value, Table.ParentRelations["accounts_account"]);
            }
        }
    }
}
