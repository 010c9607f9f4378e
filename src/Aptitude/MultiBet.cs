/*
 * Serializable record of one bet ticket: game and ticket IDs, ticket time as text, and a
 * string-to-int dictionary; the four-argument constructor stores the passed dictionary itself, not
 * a copy.
 */
using System;
using System.Collections.Generic;

namespace Aptitude
{
    [Serializable]
    public class MultiBet
    { 

        public string ticketID;
        public string gameID;
        public string ticketTime;

        public Dictionary<string, int> multibetDict = new Dictionary<string, int>();

        public MultiBet()
        {
        }

        public MultiBet(string gId, string tickID, Dictionary<string, int> dict,string tickTime)
        {
            gameID = gId;
            ticketID = tickID;
            multibetDict = dict;
            ticketTime = tickTime;
        }
    }
}
