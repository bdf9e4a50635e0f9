namespace VideoOS.Analytics.EventMapAPI
{
    /// <summary>
    /// A device of a server in the event mapping.
    /// </summary>
    public class Device
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
