/*
 * A server reply carrying a dictionary that maps int keys to strings.
 */
using System.Collections.Generic;
public class RecMaxPayUser : RecWebBase
{
    public Dictionary<int,string> MaxPayUser;
}
