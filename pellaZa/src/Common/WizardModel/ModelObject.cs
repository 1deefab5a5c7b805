namespace pellaZa.Common.WizardModel
{
    /// <summary>
    /// Encapsulates an item to be displayed by the selector.  Ades description
    /// text so that the user can understand what the selector does.
    /// </summary>
    internal class ModelObject
    {
        private readonly string _displayValue;
        private readonly string _description;
        /// <summary>
        /// Windows Forms list controls call ToString on items that have no DisplayMember, so this
        /// value is the text the selector shows.
        /// </summary>
        public override string ToString()
        {
            return _displayValue;
        }

        //======================================================================
        public string Description
        {
            // Null when the item was built with only a display value.
            get
            {
                return _description;
            }
        }

        //======================================================================
        public ModelObject(string displayValue) 
            : this(displayValue, null)
        {
        }

        public ModelObject(string displayValue, string description)
        {
            _displayValue = displayValue;
            _description = description;
        }
    }
}
