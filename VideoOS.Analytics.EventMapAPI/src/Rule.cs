namespace VideoOS.Analytics.EventMapAPI
{
    /// <summary>
    /// A rule of a device in the event mapping.
    /// </summary>
    public class Rule
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
