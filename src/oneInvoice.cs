/*
 * Holds the lines of one invoice in a public list and joins them into one string, each line
 * followed by a newline; an empty list yields an empty string.
 */
using System;
using System.Collections.Generic;

namespace AbacusSchnittstelle
{
    public class oneInvoice
    {


        public List<string> invoiceDataSet = new List<string>();


        public string createInvoiceDataSet()
        {
            string result = string.Empty;

            foreach (string line in invoiceDataSet)
            {
                result += line + Environment.NewLine;
            }
            return result; 
        }
    }
}
