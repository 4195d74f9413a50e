/*
 * Holds a list of error objects and a list of contact records, both created empty so callers can
 * add to them straight away.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Resources;

namespace CloudContactsAPI
{
    public class RootObject
    {
        public RootObject()
        {
            errors = new List<Object>();
            data = new List<contact>();
        }

        public List<Object> errors { get; set; }
        public List<contact> data { get; set; }
    }
}
