namespace LANRITOR.Common.WindowsEvent
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Text.RegularExpressions;

   /// <summary>
   /// This class will allow for very simple events to be parsed. The strings may include inclusions and exclusions, and can support single values, comma separated values, and ranges.
   /// </summary>
   [Serializable]
   public class EventIDExpression
   {
      /// <summary>
      /// This collection is simply an encapsulation of a list of individual events
      /// </summary>
      [Serializable]
      internal class RangeExpressionCollection
      {
         /// <summary>
         /// This object represents a case (it could be either a single event or event range) and if it is inclusion or exclusion
         /// </summary>
         [Serializable]
         public class RangeExpression
         {
            /// <summary>
            /// These are two available expression types
            /// </summary>
            public enum Expression
            {
               /// <summary>
               /// Declaration order gives Range the value 0, so a default-initialized field reads
               /// as Range, not SingleValue.
               /// </summary>
               Range,
               SingleValue
            }

            private Expression expressionType;
            private bool isExclusion;
            private string expressionString;

            private int rangeMinValue;
            private int rangeMaxValue;

            private int singleValue;

            /// <summary>
            /// This is the type of the expression
            /// </summary>
            public Expression ExpressionType { get { return expressionType; } }

            /// <summary>
            /// If this is true, then the expression will be filtered out
            /// </summary>
            public bool IsExclusion { get { return isExclusion; } }

            /// <summary>
            /// This is the expression as provided by the constructor
            /// </summary>
            public string ExpressionString { get { return expressionString; } }

            /// <summary>
            /// This is the min value in the case of range expression type
            /// The range is inclusive, so a value will be equal to or greater than this one if wanting to lookup
            /// This would represent whats provided in the event itself
            /// </summary>
            public int RangeMin { get { return rangeMinValue; } }

            /// <summary>
            /// This is the max value in the case of range expression type
            /// The range is inclusive, so a value will be equal to or lesser than this one if wanting to lookup
            /// This would represent whats provided in the event itself
            /// </summary>
            public int RangeMax { get { return rangeMaxValue; } }

            /// <summary>
            /// This is the value in the case of single value expression type
            /// This would represent whats provided in the event itself
            /// </summary>
            public int SingleValue { get { return singleValue; } }

            /// <summary>
            /// Creates a range expression
            /// </summary>
            /// <param name="expression">
            /// Either a single value, or a range.
            /// Ranges will use the '-' character to represent a range
            /// Single values can be identified if they are preceded by a '-', meaning exclude it.
            /// An exception will be thrown if the min value is greater than the max value in a range
            /// </param>
            public RangeExpression(string expression)
            {
               // Cannot pass in null or a a string empty
               if (string.IsNullOrEmpty(expression))
               {
                  throw new System.ArgumentException("Empty string cannot be provided.");
               }

               // The raw text is kept even when parsing then throws, though a thrown constructor
               // leaves no object behind.
               expressionString = expression;

               // Will match any simple numeric range explictly written with a minus (-) character
               Regex regexForRange = new Regex(@"[0-9]-[0-9]");
               // Will accept any minus character anywhere in the expression (used for counting)
               Regex regexForExclusionIndicator = new Regex(@"-");

               // If there are 2 "-" characters in an expression, this is our indicator that it is an exclusion expression
               // This is because a range is explictly written as 5-10. A minus character for the input 20-10 is an exclusion.
               MatchCollection matchesForExclusionIndicator = regexForExclusionIndicator.Matches(expression);

               // if the user provides an exclusion as well as an inclusion at the same time, throw...
               // Will be handled by the parent collection
               if (matchesForExclusionIndicator.Count == 2)
               {
                  isExclusion = true;
               }
               else if (matchesForExclusionIndicator.Count > 2)
               {
                  throw new System.ArgumentException("Range provided has more than 2 '-' characters. This is not supported.");
               }

               // The pattern needs a digit, a minus and a digit side by side. "5-10", "-5-10" and
               // "5--10" match; "-5" and "--5" do not.
               if (regexForRange.Match(expression).Success) // if in the form of 5-10 or 1-2
               {
                  expressionType = Expression.Range;

                  // This skips past the exclusion minus character if detected.
                  int indexOfMinus = expression.IndexOf('-');
                  // For "-5-10" the first minus is the exclusion sign, so the split point moves to
                  // the second one, giving min "-5" and max "10".
                  if (isExclusion)
                     indexOfMinus = expression.IndexOf("-", indexOfMinus + 1);

                  int min;
                  // The minus is kept in the min text, so "-5-10" parses min as -5. It is made
                  // positive only later, after the range-limit checks.
                  if (int.TryParse(expression.Substring(0, indexOfMinus), out min))
                  {
                     rangeMinValue = min;
                  }
                  else
                  {
                     throw new System.ArgumentException("MinValue could not be cast to int32");
                  }

                  int max;
                  // Max is always read after the last minus. With "5--10" that yields "10", while
                  // the min side reads "5-" and fails to parse.
                  if (int.TryParse(expression.Substring(expression.LastIndexOf('-') + 1), out max))
                  {
                     rangeMaxValue = max;
                  }
                  else
                  {
                     throw new System.ArgumentException("MaxValue could not be cast to int32");
                  }

                  // Cannot be greater than 2^16.
                  if (rangeMinValue > UInt16.MaxValue)
                  {
                     throw new ArgumentOutOfRangeException("rangeMinValue");
                  }

                  // Cannot be greater than 2^16.
                  if (rangeMaxValue > UInt16.MaxValue)
                  {
                     throw new ArgumentOutOfRangeException("rangeMaxValue");
                  }

                  // Make the values of an exclusion range positive.
                  // Can only be negative numbers when user provides ranges of exclusions...
                  if (isExclusion)
                  {
                     // Math.Abs(int.MinValue) throws OverflowException, so "-2147483648-1" fails
                     // here rather than with an ArgumentException.
                     rangeMinValue = Math.Abs(rangeMinValue);
                     rangeMaxValue = Math.Abs(rangeMaxValue);
                  }

                  // Verify legit values for the ranges.
                  if (this.RangeMin > this.RangeMax)
                  {
                     throw new System.ArgumentException("Min for range cannot exceed the max");
                  }
               }
               else // if not a range, must be a single value
               {
                  // Plain text that is not a range ends up here, including padded entries such as
                  // " 5" and a lone "--5". TryParse accepts surrounding whitespace, so " 5"
                  // parses.
                  expressionType = Expression.SingleValue;

                  int value;
                  if (int.TryParse(expression, out value))
                  {
                     singleValue = value;
                  }
                  else
                  {
                     // Non-numeric text is reported as out of range, not as a format error, and
                     // names no parameter.
                     throw new ArgumentOutOfRangeException();
                  }

                  // Correct output for single value
                  if (singleValue < 0)
                  {
                     isExclusion = true;
                     singleValue = Math.Abs(singleValue);
                  }

                  // Cannot exceed 2 ^ 16. Zero-based.
                  if (this.SingleValue > UInt16.MaxValue)
                  {
                     throw new ArgumentOutOfRangeException("singleValue");
                  }
               }
            }

            /// <summary>
            /// This method determines if the constructed expression is in the expression
            /// </summary>
            /// <param name="value">int to check</param>
            /// <returns>true if the expression is in the value provided</returns>
            public bool IsValueInExpression(int value)
            {
               // Ranges are inclusive at both ends: 5-10 matches 5 and 10. Exclusion is not
               // checked here; the collection decides what a match means.
               if (this.ExpressionType == Expression.Range)
               {
                  return (value >= this.RangeMin) && (value <= this.RangeMax);
               }

               return value == this.SingleValue;
            }

            /// <summary>
            /// This method returns the XPath expression to be used in the operational manager rule for condition detection, explicity for event management.
            /// </summary>
            /// <returns></returns>
            public string GetXPathExpression()
            {
               if (this.ExpressionType == Expression.SingleValue)
               {
                  // The output carries no exclusion sign. Callers choose inclusions or exclusions
                  // through GetXPathExpressions and wrap them as needed.
                  return string.Format("EventID={0}", this.SingleValue);
               }
               else if (this.ExpressionType == Expression.Range)
               {
                  // Only the range form is padded with spaces and brackets, so it can be joined
                  // with "or" as is.
                  return string.Format(" (EventID >= {0} and EventID <= {1}) ", this.RangeMin, this.RangeMax);
               }

               return string.Empty;                
            }
         }   
         /// <summary>
         /// This collection of event expressions
         /// </summary>
         private string initialCommaSeparatedExpression;
         /// <summary>
         /// Entries keep their input order, including duplicates. Nothing removes or merges
         /// overlaps.
         /// </summary>
         private List<RangeExpression> expressions;
         /// <summary>
         /// All of the broken down expressions that compose the whole expression
         /// </summary>
         public List<RangeExpression> Expressions { get { return expressions; } }

         /// <summary>
         /// This is the completely concatenated expression as provided by the constructor
         /// </summary>
         public string InitialCommaSeparatedExpression { get { return initialCommaSeparatedExpression; } }

         /// <summary>
         /// This method creates a list of event expressions based off of a comma separator expression
         /// </summary>
         /// <param name="commaSeparatedExpression">can take any valid expression</param>
         public RangeExpressionCollection(string commaSeparatedExpression)
         {
            //gather a list of all expressions in this collection
            this.expressions = new List<RangeExpression>();
            // An empty string stays with no entries, and ValidateValueInExpression then treats it
            // as matching every ID.
            this.initialCommaSeparatedExpression = commaSeparatedExpression;
            if (!string.IsNullOrEmpty(commaSeparatedExpression))
            {
               // Each piece between commas must parse. An empty piece, as in "5,,6" or a trailing
               // comma, throws at the empty-string check.
               List<string> rawList = commaSeparatedExpression.Split(',').ToList();
               foreach (var rawEntry in rawList)
               {
                  this.Expressions.Add(new RangeExpression(rawEntry));
               }

               // If no value is provided that is included, don't go any further.
               if (this.Expressions.Count > 0)
               {
                  // A list made only of exclusions, such as "-5", is rejected. With no inclusion,
                  // every ID would fail to match.
                  if (this.Expressions.Count(e => { return !e.IsExclusion; }) == 0)
                  {
                     throw new System.ArgumentException("No inclusion value was provided.");
                  }
               }
            }
         }

         /// <summary>
         /// This method determines if the num (executedID) is in the event expression
         /// </summary>
         /// <param name="num">the number for the specific event</param>
         /// <returns>true if the collection is empty, or if the number is in an inclusion and in no exclusion</returns>
         public bool ValidateValueInExpression(int num)
         {
            // Check to see if this collection is "all"
            if (this.expressions.Count == 0)
            {
               return true;
            }

            // Exclusions override everything, so check for this first.
            var exclusions = Expressions.Where(r => { return r.IsExclusion; });
            // An exclusion wins over an overlapping inclusion. With "1-100,-50", 50 is rejected
            // and 49 is accepted.
            foreach (var exclusion in exclusions)
            {
               if (exclusion.IsValueInExpression(num))
               {
                  return false;
               }
            }

            // Now verify the value is in the expression.
            bool isInExpression = false;
            var inclusions = Expressions.Where(r => { return !r.IsExclusion; });
            foreach (var inclusion in inclusions)
            {
               if (inclusion.IsValueInExpression(num))
               {
                  isInExpression = true;
                  break;
               }
            }

            return isInExpression;
         }
      }

      /// <summary>
      /// This is the collection of event IDs that will be collected based on the user provided expression
      /// </summary>
      /// <remarks>
      /// Callers do not use this field directly. Instead they call IsValueInEventIDExpression
      /// to see if the EventID is in this expression
      /// </remarks>
      private RangeExpressionCollection eventIDExpression;

      /// <summary>
      /// This is the actual expression that was given in the constructor
      /// </summary>
      public string Expression
      {
         get
         {
            // A null collection means "collect all", so the original text is also lost when
            // SetCollectAllEvents is used.
            if (this.eventIDExpression != null)
            {
               return this.eventIDExpression.InitialCommaSeparatedExpression;
            }

            return null;
         }
      }

      /// <summary>
      /// Creates an eventIDExpression
      /// </summary>
      /// <param name="eventIDExpression"></param>
      public EventIDExpression(string eventIDExpression)
      {
         // A null expression means collect everything. An empty string instead builds an empty
         // collection that matches every ID.
         if (eventIDExpression == null)
         {
            this.eventIDExpression = null;
         }
         else
         {
            this.SetEventIDExpression(eventIDExpression);
         }
      }

      /// <summary>
      /// This method allows code calling the class to tell it to collect everything
      /// </summary>
      public void SetCollectAllEvents()
      {
         this.eventIDExpression = null;
      }

      /// <summary>
      /// This allows the code to set the expression of eventIDs.
      /// </summary>
      /// <param name="commaSeparatedExpression">The string must be comma separated if adding more than one event</param>
      public void SetEventIDExpression(string commaSeparatedExpression)
      {
         if (commaSeparatedExpression == null)
         {
            throw new ArgumentNullException("expression");
         }

         //reinstantiate the expression
         this.eventIDExpression = new EventIDExpression.RangeExpressionCollection(commaSeparatedExpression);
      }

      /// <summary>
      /// This method returns true or false depending on if the eventID is in the whitelist
      /// </summary>
      /// <param name="eventID"></param>
      /// <returns>true if this ID is in the expression</returns>
      public bool IsValueInEventIDExpression(int eventID)
      {
         // In the "all" state there is no list to test against, so this throws rather than
         // returning true. Callers must check for "all" first.
         if (this.eventIDExpression == null)
         {
            throw new System.InvalidOperationException("Event ID Expression is currently set to all. This method cannot be called when set to all.");
         }
         return this.eventIDExpression.ValidateValueInExpression(eventID);
      }

      /// <summary>
      /// This method returns XPath expressions Mainly to be used in a module in the rule condition.
      /// </summary>
      /// <param name="getExclusions">Should I be getting the exclusion strings or the inclusions</param>
      /// <returns>List. An empty list represents 'all'</returns>
      public List<string> GetXPathExpressions(bool getExclusions)
      {
         List<string> retVal = new List<string>();

         // An empty list stands for "all" here, but an empty string expression also yields empty
         // lists for both inclusions and exclusions.
         if(this.eventIDExpression == null)
         {
            return retVal;
         }

         // Only entries whose exclusion flag equals the argument are returned. An exclusion is
         // never listed among the inclusions.
         var subset = this.eventIDExpression.Expressions.Where(r => { return (r.IsExclusion == getExclusions); }).ToList();
         foreach (var item in subset)
         {
            retVal.Add(item.GetXPathExpression());
         }

         return retVal;
      }
   }
}
