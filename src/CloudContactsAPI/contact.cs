namespace CloudContactsAPI
{
    /// <summary>
    /// One contact as the server's JSON names it; id is a string, as the server sends it.
    /// </summary>
    public class contact
    {
        public string id { get; set; }
        public string contact_type { get; set; }
        public string name { get; set; }
        public string company { get; set; }
        public string phone1 { get; set; }
        public string phone2 { get; set; }
        public string phone3 { get; set; }
        public string address { get; set; }
        public string town { get; set; }
        public string postal_code { get; set; }
        public string country { get; set; }
        public string website { get; set; }
        public string email { get; set; }
        public string notes { get; set; }

        /// <summary>
        /// The fourteen values in the import template's column order, unquoted; null gives an empty column.
        /// </summary>
        public string CSV(char seperator)
        {
            return string.Join(seperator.ToString(), id, contact_type, name, company, phone1, phone2, phone3,
                address, town, postal_code, country, website, email, notes);
        }
    }
}
