using System;
using System.Data;

namespace LANRITOR.OM.Desktop
{
    // The tables of the typed DataSet over omdesktop.xml (schema omdesktop.xsd): the two Designer
    // halves hold the row classes; the tables, the relations and the rows they leave out are here.
    public partial class omlconfigurationdataset : DataSet
    {
        public featuresTable features { get; private set; }
        public DataTable feature { get; private set; }
        public userconsentDataTable userconsent { get; private set; }
        public DataTable service { get; private set; }
        public tooltipsDataTable tooltips { get; private set; }
        public tooltipDataTable tooltip { get; private set; }
        public DataTable balloon { get; private set; }
        public DataTable icon { get; private set; }
        public DataTable action { get; private set; }
        public actionurlDataTable actionurl { get; private set; }
        public actionticketDataTable actionticket { get; private set; }
        public tickettitleDataTable tickettitle { get; private set; }
        public ticketdescriptionDataTable ticketdescription { get; private set; }
        public ticketpriorityDataTable ticketpriority { get; private set; }
        public ticketcategoryDataTable ticketcategory { get; private set; }
        public ticketseverityDataTable ticketseverity { get; private set; }
        public ticketassignedtoDataTable ticketassignedto { get; private set; }
        public ticketemailassignedtoDataTable ticketemailassignedto { get; private set; }
        public userinputDataTable userinput { get; private set; }
        public accountsDataTable accounts { get; private set; }
        public accountDataTable account { get; private set; }

        public omlconfigurationdataset()
        {
            DataSetName = "omdesktop";
            features = Add(new featuresTable());
            feature = Child(features, features.features_IdColumn, new DataTable("feature"), "featurename", typeof(string), "featuresupport", typeof(bool));
            userconsent = Add(new userconsentDataTable());
            service = Add(Columns(new DataTable("service"), "servicename", typeof(string)));
            tooltips = Add(new tooltipsDataTable());
            tooltip = Nest(tooltips.tooltips_IdColumn, Add(new tooltipDataTable()));
            DataTable balloons = Add(Columns(new DataTable("balloons"))), icons = Add(Columns(new DataTable("icons"))), actions = Add(Columns(new DataTable("actions")));
            balloon = Child(balloons, Key(balloons, "balloons_Id"), new DataTable("balloon"), "balloontype", typeof(string), "balloontitle", typeof(string), "balloontext", typeof(string), "balloonicon", typeof(string));
            icon = Child(icons, Key(icons, "icons_Id"), new DataTable("icon"), "icontype", typeof(string), "iconfile", typeof(string));
            action = Child(actions, Key(actions, "actions_Id"), new DataTable("action"), "actiontype", typeof(string), "actionlabel", typeof(string), "actiondata", typeof(string), "actiondeviceurl", typeof(bool));
            DataColumn action_Id = Key(action, "action_Id");
            actionurl = Nest(action_Id, Add(new actionurlDataTable()));
            actionticket = Nest(action_Id, Add(new actionticketDataTable()));
            tickettitle = Nest(actionticket.actionticket_IdColumn, Add(new tickettitleDataTable()));
            ticketdescription = Nest(actionticket.actionticket_IdColumn, Add(new ticketdescriptionDataTable()));
            ticketpriority = Nest(actionticket.actionticket_IdColumn, Add(new ticketpriorityDataTable()));
            ticketcategory = Nest(actionticket.actionticket_IdColumn, Add(new ticketcategoryDataTable()));
            ticketseverity = Nest(actionticket.actionticket_IdColumn, Add(new ticketseverityDataTable()));
            ticketassignedto = Nest(actionticket.actionticket_IdColumn, Add(new ticketassignedtoDataTable()));
            ticketemailassignedto = Nest(actionticket.actionticket_IdColumn, Add(new ticketemailassignedtoDataTable()));
            userinput = Nest(actionticket.actionticket_IdColumn, Add(new userinputDataTable()));
            accounts = Add(new accountsDataTable());
            account = Nest(accounts.accounts_IdColumn, Add(new accountDataTable()));
        }

        T Add<T>(T table) where T : DataTable
        {
            Tables.Add(table);
            return table;
        }

        // Adds the named columns (name, type pairs) as elements of the table.
        static DataTable Columns(DataTable table, params object[] columns)
        {
            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }
            return table;
        }

        // The hidden key a nested child table refers to.
        static DataColumn Key(DataTable table, string name)
        {
            DataColumn column = new DataColumn(name, typeof(int), null, MappingType.Hidden) { AutoIncrement = true, AllowDBNull = false, Unique = true };
            table.Columns.Add(column);
            return column;
        }

        // The hidden reference of a nested child table to its parent's key.
        static DataColumn Ref(DataTable table, string name)
        {
            DataColumn column = new DataColumn(name, typeof(int), null, MappingType.Hidden);
            table.Columns.Add(column);
            return column;
        }

        DataTable Child(DataTable parent, DataColumn key, DataTable child, params object[] columns)
        {
            Add(Columns(child, columns));
            Nest(key, Ref(child, key.ColumnName));
            return child;
        }

        T Nest<T>(DataColumn key, T child) where T : DataTable
        {
            Nest(key, child.Columns[key.ColumnName]);
            return child;
        }

        void Nest(DataColumn key, DataColumn reference)
        {
            Relations.Add(new DataRelation(key.Table.TableName + "_" + reference.Table.TableName, key, reference) { Nested = true });
        }

        // A typed table: its rows are made by the row class given.
        public abstract class TypedTable : DataTable
        {
            readonly Func<DataRowBuilder, DataRow> m_newRow;
            readonly Type m_rowType;

            protected TypedTable(string name, Type rowType, Func<DataRowBuilder, DataRow> newRow) : base(name)
            {
                m_rowType = rowType;
                m_newRow = newRow;
            }

            protected DataColumn Column(string name, Type type)
            {
                return Columns.Add(name, type);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return m_newRow(builder); }
            protected override Type GetRowType() { return m_rowType; }
        }

        public class featuresTable : DataTable
        {
            public DataColumn features_IdColumn;
            public featuresTable() : base("features") { features_IdColumn = Key(this, "features_Id"); }
        }

        public class userconsentDataTable : TypedTable
        {
            public DataColumn uctitleColumn, uctextColumn, ucdelayColumn;
            public userconsentDataTable() : base("userconsent", typeof(userconsentRow), b => new userconsentRow(b))
            {
                uctitleColumn = Column("uctitle", typeof(string));
                uctextColumn = Column("uctext", typeof(string));
                ucdelayColumn = Column("ucdelay", typeof(int));
            }
        }

        public class tooltipsDataTable : TypedTable
        {
            public DataColumn tooltips_IdColumn;
            public tooltipsDataTable() : base("tooltips", typeof(tooltipsRow), b => new tooltipsRow(b)) { tooltips_IdColumn = Key(this, "tooltips_Id"); }
        }

        public class tooltipDataTable : TypedTable
        {
            public DataColumn tooltiptypeColumn, tooltiptextColumn, tooltips_IdColumn;
            public tooltipDataTable() : base("tooltip", typeof(tooltipRow), b => new tooltipRow(b))
            {
                tooltiptypeColumn = Column("tooltiptype", typeof(string));
                tooltiptextColumn = Column("tooltiptext", typeof(string));
                tooltips_IdColumn = Ref(this, "tooltips_Id");
            }
        }

        public class actionurlDataTable : TypedTable
        {
            public DataColumn schemaColumn, hostColumn, portColumn, pathColumn, queryColumn, action_IdColumn;
            public actionurlDataTable() : base("actionurl", typeof(actionurlRow), b => new actionurlRow(b))
            {
                schemaColumn = Column("schema", typeof(string));
                hostColumn = Column("host", typeof(string));
                portColumn = Column("port", typeof(int));
                pathColumn = Column("path", typeof(string));
                queryColumn = Column("query", typeof(string));
                action_IdColumn = Ref(this, "action_Id");
            }
        }

        public class actionticketDataTable : TypedTable
        {
            public DataColumn tickettypeColumn, menuColumn, confirmtextColumn, actionticket_IdColumn, action_IdColumn;
            public actionticketDataTable() : base("actionticket", typeof(actionticketRow), b => new actionticketRow(b))
            {
                tickettypeColumn = Column("tickettype", typeof(string));
                menuColumn = Column("menu", typeof(string));
                confirmtextColumn = Column("confirmtext", typeof(string));
                actionticket_IdColumn = Key(this, "actionticket_Id");
                action_IdColumn = Ref(this, "action_Id");
            }
        }

        // The parts of a ticket: one value, whether the ticket form hides it, and the ticket it belongs to.
        public abstract class TicketPartTable : TypedTable
        {
            public DataColumn hideColumn, actionticket_IdColumn;
            protected TicketPartTable(string name, Type rowType, Func<DataRowBuilder, DataRow> newRow, string value, Type type) : base(name, rowType, newRow)
            {
                Value = Column(value, type);
                hideColumn = Column("hide", typeof(bool));
                actionticket_IdColumn = Ref(this, "actionticket_Id");
            }
            protected readonly DataColumn Value;
        }

        public class tickettitleDataTable : TicketPartTable
        {
            public DataColumn titleColumn { get { return Value; } }
            public tickettitleDataTable() : base("tickettitle", typeof(tickettitleRow), b => new tickettitleRow(b), "title", typeof(string)) { }
        }

        public class ticketpriorityDataTable : TicketPartTable
        {
            public DataColumn priorityColumn { get { return Value; } }
            public ticketpriorityDataTable() : base("ticketpriority", typeof(ticketpriorityRow), b => new ticketpriorityRow(b), "priority", typeof(string)) { }
        }

        public class ticketcategoryDataTable : TicketPartTable
        {
            public DataColumn categoryColumn { get { return Value; } }
            public ticketcategoryDataTable() : base("ticketcategory", typeof(ticketcategoryRow), b => new ticketcategoryRow(b), "category", typeof(string)) { }
        }

        public class ticketseverityDataTable : TicketPartTable
        {
            public DataColumn severityColumn { get { return Value; } }
            public ticketseverityDataTable() : base("ticketseverity", typeof(ticketseverityRow), b => new ticketseverityRow(b), "severity", typeof(string)) { }
        }

        public class ticketassignedtoDataTable : TicketPartTable
        {
            public DataColumn assignedtoColumn { get { return Value; } }
            public ticketassignedtoDataTable() : base("ticketassignedto", typeof(ticketassignedtoRow), b => new ticketassignedtoRow(b), "assignedto", typeof(string)) { }
        }

        public class ticketemailassignedtoDataTable : TicketPartTable
        {
            public DataColumn forwardColumn { get { return Value; } }
            public ticketemailassignedtoDataTable() : base("ticketemailassignedto", typeof(ticketemailassignedtoRow), b => new ticketemailassignedtoRow(b), "forward", typeof(bool)) { }
        }

        public class ticketdescriptionDataTable : TicketPartTable
        {
            public DataColumn bodyColumn { get { return Value; } }
            public DataColumn linesinbodyColumn;
            public ticketdescriptionDataTable() : base("ticketdescription", typeof(ticketdescriptionRow), b => new ticketdescriptionRow(b), "body", typeof(string))
            {
                linesinbodyColumn = Column("linesinbody", typeof(string));
            }
        }

        public class userinputDataTable : TypedTable
        {
            public DataColumn requireuserinputColumn, inputpromptColumn, linesinbodyColumn, actionticket_IdColumn;
            public userinputDataTable() : base("userinput", typeof(userinputRow), b => new userinputRow(b))
            {
                requireuserinputColumn = Column("requireuserinput", typeof(bool));
                inputpromptColumn = Column("inputprompt", typeof(string));
                linesinbodyColumn = Column("linesinbody", typeof(string));
                actionticket_IdColumn = Ref(this, "actionticket_Id");
            }
        }

        public class accountsDataTable : TypedTable
        {
            public DataColumn accounts_IdColumn;
            public accountsDataTable() : base("accounts", typeof(accountsRow), b => new accountsRow(b)) { accounts_IdColumn = Key(this, "accounts_Id"); }
        }

        public class accountDataTable : TypedTable
        {
            public DataColumn usernameColumn, passwordColumn, roleColumn, accounts_IdColumn;
            public accountDataTable() : base("account", typeof(accountRow), b => new accountRow(b))
            {
                usernameColumn = Column("username", typeof(string));
                passwordColumn = Column("password", typeof(string));
                roleColumn = Column("role", typeof(string));
                accounts_IdColumn = Ref(this, "accounts_Id");
            }
        }

        public partial class tickettitleRow : DataRow
        {
            private tickettitleDataTable tabletickettitle;

            internal tickettitleRow(DataRowBuilder rb) : base(rb)
            {
                tabletickettitle = (tickettitleDataTable)Table;
            }

            public string title
            {
                get { return (string)this[tabletickettitle.titleColumn]; }
                set { this[tabletickettitle.titleColumn] = value; }
            }

            public bool hide
            {
                get { return (bool)this[tabletickettitle.hideColumn]; }
                set { this[tabletickettitle.hideColumn] = value; }
            }
        }

        public class actionticketRow : DataRow
        {
            private actionticketDataTable tableactionticket;

            internal actionticketRow(DataRowBuilder rb) : base(rb)
            {
                tableactionticket = (actionticketDataTable)Table;
            }

            public string tickettype { get { return (string)this[tableactionticket.tickettypeColumn]; } }
            public string menu { get { return this[tableactionticket.menuColumn] as string; } }
            public string confirmtext { get { return this[tableactionticket.confirmtextColumn] as string; } }

            T Part<T>(string table) where T : DataRow
            {
                DataRow[] rows = GetChildRows(Table.ChildRelations["actionticket_" + table]);
                return rows.Length > 0 ? (T)rows[0] : null;
            }

            public tickettitleRow tickettitle { get { return Part<tickettitleRow>("tickettitle"); } }
            public ticketdescriptionRow ticketdescription { get { return Part<ticketdescriptionRow>("ticketdescription"); } }
            public ticketpriorityRow ticketpriority { get { return Part<ticketpriorityRow>("ticketpriority"); } }
            public ticketseverityRow ticketseverity { get { return Part<ticketseverityRow>("ticketseverity"); } }
            public ticketassignedtoRow ticketassignedto { get { return Part<ticketassignedtoRow>("ticketassignedto"); } }
            public ticketemailassignedtoRow ticketemailassignedto { get { return Part<ticketemailassignedtoRow>("ticketemailassignedto"); } }
            public userinputRow userinput { get { return Part<userinputRow>("userinput"); } }
        }

        public class accountsRow : DataRow
        {
            internal accountsRow(DataRowBuilder rb) : base(rb) { }
        }

        public class tooltipsRow : DataRow
        {
            internal tooltipsRow(DataRowBuilder rb) : base(rb) { }
        }

        public class tooltipRow : DataRow
        {
            private tooltipDataTable tabletooltip;
            internal tooltipRow(DataRowBuilder rb) : base(rb) { tabletooltip = (tooltipDataTable)Table; }
            public string tooltiptype { get { return (string)this[tabletooltip.tooltiptypeColumn]; } }
            public string tooltiptext { get { return this[tabletooltip.tooltiptextColumn] as string; } }
        }

        public class userconsentRow : DataRow
        {
            private userconsentDataTable tableuserconsent;
            internal userconsentRow(DataRowBuilder rb) : base(rb) { tableuserconsent = (userconsentDataTable)Table; }
            public string uctitle { get { return this[tableuserconsent.uctitleColumn] as string; } }
            public string uctext { get { return this[tableuserconsent.uctextColumn] as string; } }
            public int ucdelay { get { return this[tableuserconsent.ucdelayColumn] is int delay ? delay : 0; } }
        }

        public class tooltipRowChangeEvent : EventArgs
        {
            public tooltipRowChangeEvent(tooltipRow row, DataRowAction action) { Row = row; Action = action; }
            public tooltipRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        public class tooltipsRowChangeEvent : EventArgs
        {
            public tooltipsRowChangeEvent(tooltipsRow row, DataRowAction action) { Row = row; Action = action; }
            public tooltipsRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        public class userconsentRowChangeEvent : EventArgs
        {
            public userconsentRowChangeEvent(userconsentRow row, DataRowAction action) { Row = row; Action = action; }
            public userconsentRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        public class userinputRowChangeEvent : EventArgs
        {
            public userinputRowChangeEvent(userinputRow row, DataRowAction action) { Row = row; Action = action; }
            public userinputRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }
    }
}
