/*
 * Implements IWebRequestCreate with a Create that returns null for every URI.
 */
using System;
using System.Net;

public class HttpRequestCreator : IWebRequestCreate
{
    public WebRequest Create(Uri uri)
    {
        return null;
    }
}
