using System;
using System.IO;
using System.Text;

namespace Solbevan.Virtual_RDS
{
    /// <summary>
    /// This class read the Txt file and prepare and manages the messages to send to RDS.
    /// </summary>
    class RdsTxtToSend
    {
        private String inputFileText = "";
        private String filePath = "";
        private String passValname = "";
        private String[] psnList;
        private Boolean change;
        private Boolean scrollEngaged;
        private int nrOfFields;
        private int nrOfPsnMsg = 40;

        public string InputFileText
        {
            get { return inputFileText; }
            set { inputFileText = value; }
        }
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }
        public string[] PsnList
        {
            get { return psnList; }
            set { psnList = value; }
        }
        public Boolean Change
        {
            get { return change; }
            set { change = value; }
        }
        public Boolean ScrollEngaged
        {
            get { return scrollEngaged; }
            set { scrollEngaged = value; }
        }
        public string PassValName
        {
            get { return passValname; }
            set { passValname = value; }
        }
        public int NrOfFields
        {
            get { return nrOfFields; }
        }
        public int NrOfPsnMessage
        {
            // Setting the count replaces the page array, so every earlier page is dropped and the
            // next read reports a change.
            set { nrOfPsnMsg = value; psnList = new string[value]; }//every instance of SOLBEVANVirtual Rds have a different psnList
        }

        /// <summary>
        /// Read the content of the selected file that must contain a Text to scroll.
        /// </summary>
        public void ReadTxtAndCreateStringToSend()
        {
            int slot = 0;
            String fileText;

            // Reset on every read; set again only when the new content differs.
            change = false;

            try
            {
                fileText = System.IO.File.ReadAllText(filePath, System.Text.Encoding.GetEncoding(1252 /*Windows 1252 - latin alfabet*/));
            }
            catch (Exception e)
            {
                // Only the message is kept; the original exception type and stack trace are lost
                // to the caller.
                throw new System.Exception(e.Message);
            }

            //delete all the chariage return
            scrollEngaged = true;
            // Line breaks become spaces so a multi-line file scrolls as one line.
            if (fileText.Length > 0)
            {
                fileText = fileText.Replace("\r\n", " ");
                //delete the first and the last space
                fileText = fileText.Trim();
            }

            String[] values = fileText.Split(','); //split the words with the special char ,
            int length = values.GetLength(0);
            // A file whose first comma field is exactly "$" is PSN mode: each later field is one
            // page. Any other content is scroll text and only the text before the first comma is
            // kept.
            if (values[0].Equals("$")) //psn have this 1 value corresponding to the literal "$"
            {
                scrollEngaged = false;
                slot = 0;
                int i = 1;
                // Copies at most nrOfPsnMsg-1 fields, so the last slot is always blanked below.
                // Example: 40 pages and 3 fields after "$" fill slots 0..2 and blank 3..39.
                while (slot < nrOfPsnMsg-1 && i < length)
                {
                    // Change is raised only when a slot differs from the previous read, so an
                    // unchanged file is not resent.
                    if(psnList[slot] == null || !psnList[slot].Equals(values[i])) {
                        change = true;
                        psnList[slot] = values[i];
                    }
                    slot++;
                    i++;
                }
                //if there are less messages in the txt than psn messages blank the rest; a page taken away is a change
                for (int j = slot; j < nrOfPsnMsg; j++) 
                {
                    if (!String.IsNullOrEmpty(psnList[j])) change = true;
                    psnList[j] = string.Empty;
                }  
            }
            else
            {   
                //Scroll
                scrollEngaged = true;
                if(!values[0].Equals(inputFileText)) {
                    change = true;
                    inputFileText = values[0];
                }
            }//end if Psn, Scroll
            // Stays 0 in scroll mode; in PSN mode it is the number of pages taken from the file.
            nrOfFields = slot;
        }//end method

        //this method create all the psn from the inputFileText, called if the users have inserted this: Header,Message
        public void MakePsn()
        {
            //Delete the exceeding chars if any
            if (inputFileText.Length > nrOfPsnMsg * Constants.maxPsnStrLen + 1)
            {
                inputFileText = inputFileText.Remove(nrOfPsnMsg * Constants.maxPsnStrLen + 1);
            }

            int start = 0;
            // Each page is an 8-character window that moves one character at a time, giving the
            // scrolling effect. Example: "ABCDEFGHIJ" gives "ABCDEFGH", "BCDEFGHI", "CDEFGHIJ",
            // then empty pages.
            for (int i = 0; i < nrOfPsnMsg; i++)
            {
                // Text shorter than one page is repeated whole on the first 7 pages.
                if (inputFileText.Length < Constants.maxPsnStrLen && i < 7)//max 6 char in the header and 2 in the message
                {
                    psnList[i] = inputFileText.Substring(start, inputFileText.Length);
                }
                else
                {
                    if (start + Constants.maxPsnStrLen <= inputFileText.Length)
                    {
                        psnList[i] = inputFileText.Substring(start, Constants.maxPsnStrLen);
                        start += 1;
                    }
                    else
                    {
                        psnList[i] = string.Empty;       
                    }
                }
            }
        }//end method
    }//end class
}//end namespace
