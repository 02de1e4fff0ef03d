/*
 * Describes which Windows event log entries a rule matches: the log, the source, the ID and the
 * level, each with its own operator, plus optional detail-text search options and an optional
 * occurrence threshold. SetEventID, SetEventSource and SetEventLevel keep a pairing rule: a
 * missing value always goes with the AnyInMonitor operator. ToXmlString writes every field as an
 * element carrying an IsNull flag and a Value child, and FromXmlString reads that layout back. The
 * search options travel as a separate XML string that FromXmlString takes as a second argument.
 * IsEqualTo compares rules field by field, and DeepCopy gives a rule that shares no search options
 * or threshold object with the source.
 */
using System;
using System.Xml.Linq;
using LANRITOR.Common.WindowsEvent;

namespace LANRITOR.Common.Alerting.WindowsEventNT6
{
    /// <summary>
    /// EventLog is the only property with a public setter. The other properties change only through
    /// the constructor or the Set methods.
    /// </summary>
    [Serializable]
    public class WindowsEventNT6AlertRuleDTO
    {
        /// <summary>
        /// The constructor stores values as given. Unlike the Set methods, it does not reset an
        /// operator to AnyInMonitor when its value is null.
        /// </summary>
        public WindowsEventNT6AlertRuleDTO(string eventLog, string eventSource, WindowsEventOperatorOption eventSourceOp, int? eventID, WindowsEventOperatorOption eventIDOp, MWWindowsEventNT6Level? eventLevel, WindowsEventOperatorOption eventLevelOp, SearchOptions detailSearchOptions, AlertRuleOccurrenceThresholdDefinition occurrenceThreshold)
        {
            this.EventLog                   = eventLog;
            this.EventSource                = eventSource;
            this.EventSourceOperator        = eventSourceOp;
            this.EventID                    = eventID;
            this.EventIDOperator            = eventIDOp;
            this.EventLevel                 = eventLevel;
            this.EventLevelOperator         = eventLevelOp;
            // The search options and threshold objects are stored by reference, so a caller that
            // later changes them also changes this rule; DeepCopy detaches them.
            this.EventDetailsSearchOptions  = detailSearchOptions;
            this.AlertRuleOccurrenceThreshold = occurrenceThreshold;
        }

        /// <summary>
        /// No operator is stored for the log; ToXmlString always writes Equal for it.
        /// </summary>
        public string EventLog
        {
            get;
            set;
        }

        /// <summary>
        /// Null means the rule has no source filter; SetEventSource stores an empty string as null.
        /// </summary>
        public string EventSource
        {
            get;
            private set;
        }

        public WindowsEventOperatorOption EventSourceOperator
        {
            get;
            private set;
        }

        /// <summary>
        /// Null means the rule has no ID filter. Only SetEventID forces the operator to
        /// AnyInMonitor; the constructor takes any pairing.
        /// </summary>
        public int? EventID
        {
            get;
            private set;
        }

        public WindowsEventOperatorOption EventIDOperator
        {
            get;
            private set;
        }

        public MWWindowsEventNT6Level? EventLevel
        {
            get;
            private set;
        }

        public WindowsEventOperatorOption EventLevelOperator
        {
            get;
            private set;
        }

        public SearchOptions EventDetailsSearchOptions
        {
            get;
            private set;
        }

        public AlertRuleOccurrenceThresholdDefinition AlertRuleOccurrenceThreshold
        {
            get;
            private set;
        }

        #region Equal operator

        /// <summary>
        /// Is alertrule dto equal to another object
        /// </summary>
        /// <param name="compareTo"></param>
        /// <returns></returns>
        public bool IsEqualTo(WindowsEventNT6AlertRuleDTO compareTo)
        {
            // A null rule is never equal, so comparing against null does not throw.
            if (compareTo == null)
            {
                return false;
            }

            // Search options are compared through SearchOptions.AreEqual rather than by reference.
            if ( (this.EventSource == compareTo.EventSource) 
                && (SearchOptions.AreEqual(this.EventDetailsSearchOptions, compareTo.EventDetailsSearchOptions))
                && (this.EventID == compareTo.EventID)
                && (this.EventIDOperator == compareTo.EventIDOperator)
                && (this.EventLevel == compareTo.EventLevel)
                && (this.EventLevelOperator == compareTo.EventLevelOperator)
                && (this.EventLog == compareTo.EventLog)
                && (this.EventSource == compareTo.EventSource)
                && (this.EventSourceOperator == compareTo.EventSourceOperator)
                && ( ((this.AlertRuleOccurrenceThreshold != null) && (compareTo.AlertRuleOccurrenceThreshold != null)) || ((this.AlertRuleOccurrenceThreshold == null) && (compareTo.AlertRuleOccurrenceThreshold == null)) )
                )
            {
                // All basic properties are same.
                // Ensure that if Alert Rule Occurrence threshold is listed, then their values are same.
                if (this.AlertRuleOccurrenceThreshold != null && compareTo.AlertRuleOccurrenceThreshold != null)
                {
                    // Both rules have a threshold, so its two numbers decide the result. For
                    // example, 5 occurrences in 10 minutes against 5 in 15 minutes returns false
                    // here.
                    if (this.AlertRuleOccurrenceThreshold.OccurrencesThreshold != compareTo.AlertRuleOccurrenceThreshold.OccurrencesThreshold ||
                        this.AlertRuleOccurrenceThreshold.OccurrencesThresholdIntervalInMins != compareTo.AlertRuleOccurrenceThreshold.OccurrencesThresholdIntervalInMins
                            )
                    {
                        // not equal
                        return false;
                    }
                    // Both the occurrence threshold properties are equal.
                }
                // Reached when every field matches and the thresholds are either both absent or
                // have equal numbers. String fields compare with ordinal ==, so "Application" and
                // "application" differ.
                return true;
            }

            // Reached when any field differs, or when only one of the two rules has a threshold.
            return false;
        }

        #endregion

        #region Deep Copy

        public WindowsEventNT6AlertRuleDTO DeepCopy()
        {
            // MemberwiseClone copies the strings and value types. Only the search options and the
            // threshold are replaced with their own copies.
            WindowsEventNT6AlertRuleDTO copyOfCurrent = this.MemberwiseClone() as WindowsEventNT6AlertRuleDTO;
            if (this.EventDetailsSearchOptions != null)
            {
                copyOfCurrent.EventDetailsSearchOptions = this.EventDetailsSearchOptions.Copy();
            }
            else
            {
                copyOfCurrent.EventDetailsSearchOptions = null;
            }
            if (this.AlertRuleOccurrenceThreshold != null)
            {
                copyOfCurrent.AlertRuleOccurrenceThreshold = this.AlertRuleOccurrenceThreshold.Copy();
            }
            // Changing the copy's search options or threshold object leaves this rule untouched,
            // and the reverse also holds.
            return copyOfCurrent;
        }

        #endregion

        /// <summary>
        /// Stored without copying; passing null has the same effect as ClearEventSearchDetails.
        /// </summary>
        public void SetDetailSearchOptionsObject(SearchOptions searchOptions)
        {
            this.EventDetailsSearchOptions = searchOptions;
        }

        public void SetDetailSearchOptions(string searchString)
        {
            // Defaults: contains, case-insensitive, no whole-word match, no regex, single line
            // false.
            this.SetDetailSearchOptions(searchString, true, false, false, false, false);
        }

        public void SetDetailSearchOptions(string searchString, bool containsOrDoesNotContain, bool matchCase, bool matchWholeWord, bool useRegularExpression, bool? singleLine)
        {
            // A null search string clears the options instead of building them; an empty string
            // still builds them.
            if (searchString == null)
            {
                this.EventDetailsSearchOptions = null;
                return;
            }

            // A new object replaces the previous one entirely, so no earlier search settings carry
            // over.
            this.EventDetailsSearchOptions = new SearchOptions(searchString, containsOrDoesNotContain, matchCase, matchWholeWord, useRegularExpression, singleLine);
        }       

        /// <summary>
        /// For example, SetEventID(null, Equal) stores null with AnyInMonitor, while
        /// SetEventID(100, Equal) stores 100 with Equal.
        /// </summary>
        public void SetEventID(int? eventID, WindowsEventOperatorOption eventIDOperator)
        {
            this.EventID = eventID;
            if (eventID == null)
            {
                // A null ID always forces AnyInMonitor, whatever operator was passed.
                this.EventIDOperator = WindowsEventOperatorOption.AnyInMonitor;
            }
            else
            {
                this.EventIDOperator = eventIDOperator;
            }
        }

        public void SetEventSource(string eventSource, WindowsEventOperatorOption eventSourceOperator)
        {
            // Empty is treated like null, so an empty source is stored as null with AnyInMonitor.
            if (String.IsNullOrEmpty(eventSource))
            {
                this.EventSource = null;
                this.EventSourceOperator = WindowsEventOperatorOption.AnyInMonitor;                
            }
            else
            {
                // A whitespace-only source such as "  " is not empty, so it is kept with the given
                // operator.
                this.EventSource = eventSource;
                this.EventSourceOperator = eventSourceOperator;
            }
            
        }

        public void SetEventLevel(MWWindowsEventNT6Level? eventLevel, WindowsEventOperatorOption eventLevelOperator)
        {
            this.EventLevel = eventLevel;
            // The same rule as SetEventID applies: a null level forces AnyInMonitor.
            if (this.EventLevel == null)
            {
                this.EventLevelOperator = WindowsEventOperatorOption.AnyInMonitor;
            }
            else
            {
                this.EventLevelOperator = eventLevelOperator;
            }
        }

        /// <summary>
        /// Passing null removes the threshold. ToXmlString then writes IsNull true for both the
        /// count and the interval.
        /// </summary>
        public void SetEventOccurrenceThreshold(AlertRuleOccurrenceThresholdDefinition occurrenceThresholdDefinition)
        {
            this.AlertRuleOccurrenceThreshold = occurrenceThresholdDefinition;
        }

        public void SetEventOccurrenceThreshold(int occurrencesThreshold, int occurrencesThresholdIntervalInMins)
        {
            // The numbers go to the constructor as given; this method does not check them for zero
            // or negative values.
            this.AlertRuleOccurrenceThreshold = new AlertRuleOccurrenceThresholdDefinition(occurrencesThreshold, occurrencesThresholdIntervalInMins);
        }

        public void ClearEventSearchDetails()
        {
            this.EventDetailsSearchOptions = null;
        }

        #region XML Serialization
        
        public string ToXmlString()
        {
            // Never returns null here, because this instance itself is passed.
            return WindowsEventNT6AlertRuleDTO.ToXmlString(this);
        }

        /// <summary>
        /// Search options are not written here; FromXmlString takes them as a separate XML string.
        /// </summary>
        public static string ToXmlString(WindowsEventNT6AlertRuleDTO alertRuleDTO)
        {
            // A null rule gives a null string rather than an empty document.
            if (alertRuleDTO == null)
            {
                return null;
            }
            // The threshold is split into two nullable ints so that each one can be written with
            // its own IsNull flag and read back separately.
            int? occurrencesThresholdCount;
            occurrencesThresholdCount = null;
            int? occurrencesThresholdIntervalInMins;
            occurrencesThresholdIntervalInMins = null;
            if (alertRuleDTO.AlertRuleOccurrenceThreshold != null)
            {
                occurrencesThresholdCount            = alertRuleDTO.AlertRuleOccurrenceThreshold.OccurrencesThreshold;
                occurrencesThresholdIntervalInMins = alertRuleDTO.AlertRuleOccurrenceThreshold.OccurrencesThresholdIntervalInMins;
            }

            #region Build Doc
            // Enum values and flags are written as text, for example <EventID
            // Operator="AnyInMonitor" IsNull="true"><Value /></EventID> after SetEventID(null,
            // ...). A null value gives an empty Value element. The log element always carries
            // Equal and IsNull false, even when EventLog is null.
            XDocument xDoc = new XDocument(
                new XDeclaration("1.0", "utf-16", "yes"),
                new XElement(XmlFields.WindowsEventNT6AlertRuleDTOElement,

                        new XElement(XmlFields.EventLogElement,
                            new XAttribute(XmlFields.OperatorAttribute, WindowsEventOperatorOption.Equal),
                            new XAttribute(XmlFields.IsNullAttribute, false),
                            new XElement(XmlFields.ValueElement, alertRuleDTO.EventLog)
                        ),
                        new XElement(XmlFields.EventSourceElement,
                            new XAttribute(XmlFields.OperatorAttribute, alertRuleDTO.EventSourceOperator),
                            new XAttribute(XmlFields.IsNullAttribute, (alertRuleDTO.EventSource == null)),  
                            new XElement(XmlFields.ValueElement, alertRuleDTO.EventSource)
                        ),
                        new XElement(XmlFields.EventIDElement,
                           new XAttribute(XmlFields.OperatorAttribute, alertRuleDTO.EventIDOperator),
                           new XAttribute(XmlFields.IsNullAttribute, (alertRuleDTO.EventID == null)),
                           new XElement(XmlFields.ValueElement, alertRuleDTO.EventID)
                        ),
                        new XElement(XmlFields.EventLevelElement,
                           new XAttribute(XmlFields.OperatorAttribute, alertRuleDTO.EventLevelOperator),
                           new XAttribute(XmlFields.IsNullAttribute, (alertRuleDTO.EventLevel == null)),
                           new XElement(XmlFields.ValueElement, alertRuleDTO.EventLevel)
                        ),          
                        new XElement(XmlFields.OccurrencesThresholdCountElement,
                           new XAttribute(XmlFields.IsNullAttribute, (occurrencesThresholdCount == null)),
                           new XElement(XmlFields.ValueElement, occurrencesThresholdCount)
                        ),
                        new XElement(XmlFields.OccurrencesThresholdIntervalInMinsElement,
                           new XAttribute(XmlFields.IsNullAttribute, (occurrencesThresholdIntervalInMins == null)),
                           new XElement(XmlFields.ValueElement, occurrencesThresholdIntervalInMins)
                        )
                   )
            );
            #endregion

            // XDocument.ToString leaves out the declaration, so the utf-16 setting does not appear
            // in the output.
            return xDoc.ToString();
        }

        /// <summary>
        /// Parsing expects every element written by ToXmlString. A missing element or attribute
        /// throws NullReferenceException.
        /// </summary>
        public static WindowsEventNT6AlertRuleDTO FromXmlString(string alertRuleXML, string alertRuleSearchOptionsXML)
        {
            // Null or empty input gives null, and the search options XML is then not read at all.
            if (String.IsNullOrEmpty(alertRuleXML))
            {
                return null;
            }

            // Malformed XML throws from Parse before any field is read.
            XDocument xmlDoc     = XDocument.Parse(alertRuleXML);
            // The root element must carry the rule element name; otherwise this is null and the
            // next line throws.
            XElement mainElement = xmlDoc.Element(XmlFields.WindowsEventNT6AlertRuleDTOElement);


            // IsNull is not checked for the log. A null EventLog is written as an empty Value
            // element, so it comes back as an empty string, not null.
            string eventLog      = mainElement.Element(XmlFields.EventLogElement).Element(XmlFields.ValueElement).Value;

            // The initial value only satisfies definite assignment; each ExtractDataFromXmlElement
            // call below overwrites it through its out parameter.
            WindowsEventOperatorOption eventOperatorOption = WindowsEventOperatorOption.AnyInMonitor;
            bool   isValueNull ;
            string elementValue ;

            // get event source
            ExtractDataFromXmlElement(mainElement.Element(XmlFields.EventSourceElement), out eventOperatorOption, out isValueNull, out elementValue);
            string eventSource   = null;
            WindowsEventOperatorOption eventSourceOperatorValue = WindowsEventOperatorOption.AnyInMonitor;
            // When IsNull is true, the operator in the XML is dropped and AnyInMonitor is used,
            // matching what the Set methods store.
            if (!isValueNull)
            {                
                eventSource = elementValue;
                eventSourceOperatorValue = eventOperatorOption;
            }

            // get event ID
            ExtractDataFromXmlElement(mainElement.Element(XmlFields.EventIDElement), out eventOperatorOption, out isValueNull, out elementValue);
            int? eventID   = null;
            WindowsEventOperatorOption eventIDOperatorValue = WindowsEventOperatorOption.AnyInMonitor;
            if (!isValueNull)
            {                
                // The text is parsed with the current culture, so "100" gives 100; non-numeric
                // text throws FormatException.
                eventID = Convert.ToInt32(elementValue);
                eventIDOperatorValue = eventOperatorOption;
            }

            // get event level
            ExtractDataFromXmlElement(mainElement.Element(XmlFields.EventLevelElement), out eventOperatorOption, out isValueNull, out elementValue);
            MWWindowsEventNT6Level? eventLevel   = null;
            WindowsEventOperatorOption eventLevelOperatorValue = WindowsEventOperatorOption.AnyInMonitor;
            if (!isValueNull)
            {                
                // Parsing is case-sensitive and accepts either enum names or numbers.
                eventLevel = (MWWindowsEventNT6Level)Enum.Parse(typeof(MWWindowsEventNT6Level), elementValue);
                eventLevelOperatorValue = eventOperatorOption;                
            }

            AlertRuleOccurrenceThresholdDefinition alertRuleOccurrenceThreshold = null;
            XElement xmlOccurrencesThresholdCount = mainElement.Element(XmlFields.OccurrencesThresholdCountElement);
            bool currentElementIsNull = Convert.ToBoolean(xmlOccurrencesThresholdCount.Attribute(XmlFields.IsNullAttribute).Value);
            XElement xmlOccurrencesThresholdIntervalInMins    = mainElement.Element(XmlFields.OccurrencesThresholdIntervalInMinsElement);
            bool otherElementIsNull = Convert.ToBoolean(xmlOccurrencesThresholdIntervalInMins.Attribute(XmlFields.IsNullAttribute).Value);
            // The threshold is restored only when both its count and its interval are present; if
            // only one is present, it is dropped.
            if (!currentElementIsNull && !otherElementIsNull)
            {
                // Each element's Value is the text of its Value child, so an element written with
                // count 5 and interval 10 yields a threshold of 5 in 10 minutes.
                alertRuleOccurrenceThreshold = new AlertRuleOccurrenceThresholdDefinition(Convert.ToInt32(xmlOccurrencesThresholdCount.Value), Convert.ToInt32(xmlOccurrencesThresholdIntervalInMins.Value));
            }

            // Whatever SearchOptions.FromXmlString returns for this string is used as is.
            SearchOptions searchOptions = SearchOptions.FromXmlString(alertRuleSearchOptionsXML);
            // The constructor keeps operators as given, so the AnyInMonitor pairing here comes
            // only from the IsNull handling above, not from the Set methods.
            return new WindowsEventNT6AlertRuleDTO(eventLog, eventSource, eventSourceOperatorValue, eventID, eventIDOperatorValue, eventLevel, eventLevelOperatorValue, searchOptions, alertRuleOccurrenceThreshold);
        }

        /// <summary>
        /// Reads one element written by ToXmlString for source, ID or level. A missing IsNull or
        /// Operator attribute throws NullReferenceException, and Enum.Parse throws
        /// ArgumentException for an operator name it does not know, matching case-sensitively. The
        /// log and threshold elements are read without this helper.
        /// </summary>
        private static void ExtractDataFromXmlElement(XElement xElement, out WindowsEventOperatorOption eventOperatorOption, out bool isValueNull, out string elementValue)
        {
            isValueNull = Convert.ToBoolean(xElement.Attribute(XmlFields.IsNullAttribute).Value);
            eventOperatorOption = (WindowsEventOperatorOption)Enum.Parse(typeof(WindowsEventOperatorOption), xElement.Attribute(XmlFields.OperatorAttribute).Value);
            // Value joins all descendant text, which here is only the Value child element.
            elementValue = xElement.Value;                
        }

        /// <summary>
        /// These names are shared by the writer and the reader. Changing one makes XML stored with
        /// the old name unreadable by FromXmlString.
        /// </summary>
        private class XmlFields
        {
            internal const string WindowsEventNT6AlertRuleDTOElement = "WindowsEventNT6AlertRuleDTO";
            internal const string EventLogElement                      = "EventLog";
            internal const string EventSourceElement                   = "EventSource";
            internal const string EventIDElement                       = "EventID";
            internal const string EventLevelElement                    = "EventLevel";
            /// <summary>
            /// The XML names differ from the constant names; OccurrenceCount and
            /// OccurrenceCountInMins are what appear in stored XML.
            /// </summary>
            internal const string OccurrencesThresholdCountElement     = "OccurrenceCount";
            internal const string OccurrencesThresholdIntervalInMinsElement = "OccurrenceCountInMins";            
            internal const string OperatorAttribute                    = "Operator";
            internal const string ValueElement                         = "Value";
            internal const string IsNullAttribute                      = "IsNull";
       }

        #endregion

    }
}
