using System.Collections.Generic;

namespace VideoOS.EventProxy.Common
{
    /// <summary>
    /// Definitions for Event Proxy
    /// </summary>
    public static class EventProxydefinitions
    {
        /// <summary>
        /// Both maps are built together on first access and are null until a property getter calls
        /// InitOperators.
        /// </summary>
        private static Dictionary<string, string> _operatorsUpper = null;
        private static Dictionary<string, string> _operatorsLower = null;

        #region Public properties

        /// <summary>
        /// Event Proxy Windows Service Name
        /// </summary>
        public static string EventProxyServiceName { get { return "EventProxyService"; } }

        /// <summary>
        /// Event Proxy Windows Service Display Name
        /// </summary>
        public static string EventProxyServiceDisplayName { get { return "VideoOS Event Proxy Service"; } }

        /// <summary>
        /// Event Proxy Windows Service Description
        /// </summary>
        public static string EventProxyServiceDescription {
            get
            {
                return "Handles the input and output events, states and rules that has been set up with the Event Proxy Setup program";
            }
        }

        /// <summary>
        /// Get supported operators
        /// </summary>
        /// <returns>Dictionary list of operators</returns>
        public static Dictionary<string, string> OperatorsUpper
        {
            get
            {
                // The null check is not locked, so two threads arriving together may each build
                // the maps. The last one assigned wins, with identical contents.
                if (_operatorsUpper == null)
                    InitOperators();
                return _operatorsUpper;
            }
        }

        /// <summary>
        /// Get supported operators
        /// </summary>
        /// <returns>Dictionary list of operators</returns>
        public static Dictionary<string, string> OperatorsLower
        {
            get
            {
                if (_operatorsLower == null)
                    InitOperators();
                return _operatorsLower;
            }
        }
        #endregion

        /// <summary>
        /// Fill operators
        /// </summary>
        private static void InitOperators()
        {
            // The lower map is assigned only after the upper map exists. A getter on another
            // thread can therefore see _operatorsUpper set while _operatorsLower is still null or
            // half filled.
            _operatorsUpper = new Dictionary<string, string>();
            _operatorsLower = new Dictionary<string, string>();

            //Operators mapping
            _operatorsUpper.Add(" AND ", " & ");
            // Every key carries a space on both sides, so only whole words surrounded by spaces
            // match. For example, "A OR B" becomes "A | B", but "OR" at the start of a string does
            // not match.
            _operatorsUpper.Add(" OR ", " | ");
            _operatorsUpper.Add(" NOT ", " ! ");
            // The brackets map to themselves. They are listed so callers walking the map also see
            // them as spaced tokens.
            _operatorsUpper.Add(" ( ", " ( ");
            _operatorsUpper.Add(" ) ", " ) ");

            // Only all-upper and all-lower forms are covered. Mixed case such as " And " is in
            // neither map.
            _operatorsLower.Add(" and ", " & ");
            _operatorsLower.Add(" or ", " | ");
            _operatorsLower.Add(" not ", " ! ");
            _operatorsLower.Add(" ( ", " ( ");
            _operatorsLower.Add(" ) ", " ) ");
        }

    }
}
