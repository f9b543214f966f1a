/*
 * Lists output formats: ofDefault is 0, then ofClipboard_XML 3, ofFile_XML 4 and ofXML 5, leaving
 * 1 and 2 unnamed.
 */
using System;
using System.Runtime.InteropServices;

namespace READERDEMO
{
    [Guid("F5AC5D18-CC3C-450C-A3AA-3F5AA0A59373")]
    public enum eOutputFormat
    {
        ofDefault,
        ofClipboard_XML = 3,
        ofFile_XML,
        ofXML
    }
}
