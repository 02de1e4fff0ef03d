/*
 * Input field for a schedule: five boolean Show flags for the hourly, daily, weekly and monthly
 * options and the end time, each true until set otherwise, plus a FrequencyOptionDto fixed at
 * construction as the selected option.
 */
namespace LANRITOR.Sdk.Input
{
    public sealed class SchedulerDefintion : InputFieldDefinition
    {
        private bool showHoulyOption = true;

        public bool ShowHoulyOption
        {
            get { return showHoulyOption; }
            set { showHoulyOption = value; }
        }

        private bool showDailyOption = true;

        public bool ShowDailyOption
        {
            get { return showDailyOption; }
            set { showDailyOption = value; }
        }

        private bool showMonthlyOption = true;

        public bool ShowMonthlyOption
        {
            get { return showMonthlyOption; }
            set { showMonthlyOption = value; }
        }

        private bool showWeeklyOption = true;

        public bool ShowWeeklyOption
        {
            get { return showWeeklyOption; }
            set { showWeeklyOption = value; }
        }

        private bool showEndTime = true;

        public bool ShowEndTime
        {
            get { return showEndTime; }
            set { showEndTime = value; }
        }

        /// <summary>
        /// Readonly and stored without a null check, so a null argument leaves SelectedOption null
        /// for the field's lifetime.
        /// </summary>
        private readonly FrequencyOptionDto _selectedOption;

        public FrequencyOptionDto SelectedOption
        {
            get
            {
                return _selectedOption;
            }
        }

        /// <summary>
        /// The base default value is always null here; the starting choice travels only through
        /// SelectedOption.
        /// </summary>
        public SchedulerDefintion(string parameterKey, string parameterLabel, string toolTip, bool isRequired,
            FrequencyOptionDto selectedOption)
            : base(parameterKey, parameterLabel, toolTip, isRequired, null)
        {
            this._selectedOption = selectedOption;
        }
    }
}
