/*
 * Record pairing an index and code with a string-keyed text dictionary.
 */
using System.Collections.Generic;
public class TBString
{
    public TBString() { }

    public long Idx { get; set; }
    public string Code { get; set; }
    public Dictionary<string, string> Text { get; set; }

}
