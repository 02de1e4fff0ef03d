namespace LANRITOR.Common.WindowsEvent
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   /// <summary>
   /// The event source expression of only inclusive types which is separated by commas
   /// </summary>
   [Serializable]
   public class EventSourceExpression
   {
      /// <summary>
      /// This is the length of the 'EventSource' column in the Local SQL Standard and Local SQL Manage tables
      /// </summary>
      public const int SchemaEventSourceColumnLength = 128;




      /// <summary>
      /// This is the event sources including comma separated values
      /// </summary>
      private string eventSources;

      /// <summary>
      /// This is the entire expression
      /// </summary>
      public string EventSources {get {return this.eventSources;}}



      #region constructors
      /// <summary>
      /// The default constructor which will collect all types of event sources
      /// </summary>
      public EventSourceExpression()
      {
         this.eventSources = null;
      }

      /// <summary>
      /// Create an expression based off of a list of sources
      /// </summary>
      /// <param name="eventSources"></param>
      public EventSourceExpression(List<string> eventSources)
      {
         // Three states are kept apart: null means collect every source, an empty list stores "",
         // and a non-empty list is joined and validated.
         if (eventSources == null)
         {
            this.eventSources = null;
         }
         else if (eventSources.Count > 0)
         {
            // Sources are joined with commas, so a source that itself contains a comma is later
            // split into two entries and checked separately.
            this.SetEventSources(string.Join(",", eventSources.ToArray()));
         }
         else if (eventSources.Count == 0)
         {
            // "" skips validation. ToList treats it like null, so IsSourceInEventSources returns
            // false for every source.
            this.eventSources = "";
         }
      }

      /// <summary>
      /// This constructor will assist in ensuring correct use of the expression. Ensure no blank values are used.
      /// It will simply set the eventSourceExpression using SetEventSources
      /// </summary>
      /// <param name="commaSeparatedEventSources">You must comma separate each EventSource in here</param>
      public EventSourceExpression(string commaSeparatedEventSources)
      {
         // null or "" passes validation, because ToList returns no items for either.
         this.SetEventSources(commaSeparatedEventSources);
      }
      #endregion constructors

      /// <summary>
      /// This method returns the string as a list
      /// It will convert a null variable to a blank list
      /// </summary>
      /// <returns>List of strings representing the expression</returns>
      public List<string> ToList()
      {
         // Both null and "" give an empty list. The caller cannot tell "all" from "none" through
         // this method.
         if (string.IsNullOrEmpty(this.eventSources))
         {
            // null will mean return all items
            return new List<string>();
         }
         else
         {
            // Entries are not trimmed, so "A, B" stores " B" with its leading space.
            return this.eventSources.Split(',').ToList();
         }
      }

      #region set methods
      /// <summary>
      /// Set the string encapsulated in this instance equal to null, meaning collect any and all sources
      /// </summary>
      public void SetCollectAllSources()
      {
         this.eventSources = null;
      }

      /// <summary>
      /// This method allows other classes to set the string encapsulated in this instance
      /// </summary>
      /// <param name="commaSeparatedEventSources">You must comma separate each eventSource in here</param>
      public void SetEventSources(string commaSeparatedEventSources)
      {
         // The value is assigned before it is validated. If validation throws, the previous value
         // is restored.
         string previousEventSources = this.eventSources;
         this.eventSources = commaSeparatedEventSources;
         try
         {
            this.ValidateEventSources();
         }
         catch
         {
            this.eventSources = previousEventSources;
            throw;
         }
      }
      #endregion set methods

      /// <summary>
      /// take the string expression and ensure all items are at most 128 characters long and not empty
      /// </summary>
      /// <remarks>
      /// The event source column length is 128 characters in the standard and error database
      /// </remarks>
      private void ValidateEventSources()
      {
         List<string> individualSources = this.ToList();
         if (individualSources.Count == 0)
         {
            // this mean it will look for any source, so no need to check anything.
            return;
         }
         foreach (string source in individualSources)
         {
            // The limit is 128 characters, the width of the EventSource column. "" has length 0
            // and passes this check, so it is caught by the empty check below, as in "A,,B".
            if (source.Length > EventSourceExpression.SchemaEventSourceColumnLength)
            {
               throw new System.ArgumentException(string.Format("EventSource exceeds the allowed length of {0}, source: {1}",
                  EventSourceExpression.SchemaEventSourceColumnLength,
                  source));
            }

            if (string.IsNullOrEmpty(source))
            {
               throw new System.ArgumentException("Event source cannot be empty");
            }
         }
      }

      /// <summary>
      /// This method returns a bool indicating whether the specific event source is in the whitelist
      /// </summary>
      /// <param name="eventSourceToLookup">The event source to check against the expression</param>
      /// <returns>true if the source is in the expression</returns>
      public bool IsSourceInEventSources(string eventSourceToLookup)
      {
         // The comparison ignores case and uses ordinal rules. In the "all" state (null) this
         // returns false, so callers must handle "all" themselves.
         return this.ToList().Any(s => {
               return s.Equals(eventSourceToLookup, StringComparison.OrdinalIgnoreCase);
            });
      }
   }
}
