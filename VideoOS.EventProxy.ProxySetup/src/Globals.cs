/*
 * Two static tables map space-padded AND, OR and NOT (one table uppercase, one lowercase) to & |
 * !, with parentheses mapped to themselves. InitGlobals fills them once, since a second call makes
 * Dictionary.Add throw on duplicate keys.
 */
using System.Collections.Generic;

namespace VideoOS.EventProxy.ProxySetup
{
    class Globals
    {
        public static Dictionary<string, string> OperatorsUpper
            = new Dictionary<string, string>();
        public static Dictionary<string, string> OperatorsLower
            = new Dictionary<string, string>();

        public static void InitGlobals()
        {
            // Each key keeps its surrounding spaces, so it matches only a whole word set off by
            // spaces.
            OperatorsUpper.Add(" AND ", " & ");
            OperatorsUpper.Add(" OR ", " | ");
            OperatorsUpper.Add(" NOT ", " ! ");
            OperatorsUpper.Add(" ( ", " ( ");
            OperatorsUpper.Add(" ) ", " ) ");

            OperatorsLower.Add(" and ", " & ");
            OperatorsLower.Add(" or ", " | ");
            OperatorsLower.Add(" not ", " ! ");
            OperatorsLower.Add(" ( ", " ( ");
            OperatorsLower.Add(" ) ", " ) ");
        }
    }

};
