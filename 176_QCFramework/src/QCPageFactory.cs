/*
 * Dictionary of pages by name; the `run` overloads read its `"mainPage"` entry.
 */
using System;
using System.Collections.Generic;

namespace QCFramework
{
    public class QCPageFactory : Dictionary<String, QCPage>
    {
        
    }
}
