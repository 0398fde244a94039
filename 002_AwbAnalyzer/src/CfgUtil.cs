/*
 * Reads a text configuration file into memory one line at a time, then pulls integer tables out of
 * it by tag name. OpenCfgFile must run first: it fills the shared line list and sets the flag that
 * every Parse method checks. The lookups join a tag's line with the continuation lines after it,
 * strip braces and backslashes, and split on commas into 1D or 2D int arrays. The Parse methods
 * turn the gamma tables and the OB tag into flat arrays and return an error message string, which
 * is empty on success. Two static helpers do the reverse and format arrays back into tag text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace AwbAnalyzer
{
    class CfgUtil
    {
        /// <summary>
        /// Every line read from the file, in order; the tag searches scan this list from the start.
        /// </summary>
        private List<string> m_pCfgLine = new List<string>();
        /// <summary>
        /// Set by OpenCfgFile and checked by each Parse method before it reads any tags.
        /// </summary>
        private bool m_bOpenFile = false;
        /// <summary>
        /// The tag names are public and can be changed before a Parse call to read other tags.
        /// </summary>
        public string  m_strGammaR12to10Tag = "IQ_GAMAC2A_LUT_R";
        public string m_strGammaG12to10Tag = "IQ_GAMAC2A_LUT_G";
        public string m_strGammaB12to10Tag = "IQ_GAMAC2A_LUT_B";

        public string m_strGammaRTag = "IQ_GAMA_LUT_R";
        public string m_strGammaGTag = "IQ_GAMA_LUT_G";
        public string m_strGammaBTag = "IQ_GAMA_LUT_B";

        public string m_strObValueTag = "IQ_OB_A";


        #region Read/write file
        /// <summary>
        /// Lines from each call are added after any lines already held, so the list is never reset
        /// here. An empty file name returns false without touching the list.
        /// </summary>
        public bool OpenCfgFile(string strFileName)
        {
            string strLine = "";
            bool blOpen = false ;
            m_bOpenFile = false;
            if (strFileName.Equals(""))
                return false;

            try
            {
                using (FileStream fs = File.Open(strFileName, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        while (!sr.EndOfStream)
                        {
                            strLine = sr.ReadLine();
                            m_pCfgLine.Add(strLine);
                        }
                    }
                }
            }
            finally
            {
                blOpen = true;
                m_bOpenFile = true;
            }

            return blOpen;
        }

        /// <summary>
        /// Returns true as soon as the line contains any one of the tags as a substring. An empty
        /// tag array gives false.
        /// </summary>
        private bool CheckTag(string[] pTag, string strLine)
        {
            bool bTag = false;
            for (int i = 0; i < pTag.Length; i++)
            {
                if (strLine.Contains(pTag[i]))
                {
                    bTag = true;
                    break;
                }
            }
            return bTag;
        }

        /// <summary>
        /// Removes braces, then splits on commas and drops empty entries, so "{64,65,}" gives
        /// [64,65]. It returns true whenever it returns. A non-numeric entry makes Convert.ToInt32
        /// throw, and that exception reaches the caller.
        /// </summary>
        private bool Get1Ddata(string strTagData, out int[] pDataArray)
        {
            char[] seperator = new char[] { ',' };
            string[] pData;
            bool blOk = false;

            strTagData = strTagData.Replace("{", "");
            strTagData = strTagData.Replace("}", "");
            pDataArray = null;
            try
            {
                pData = strTagData.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
                pDataArray = new int[pData.Length];
                for (int i = 0; i < pDataArray.Length; i++)
                {
                    if (i < pData.Length)
                    {
                        pDataArray[i] = Convert.ToInt32(pData[i]);
                    }
                }
            }
            finally
            {
                blOk = true;
            }
            return blOk;
        }

        /// <summary>
        /// Rows are split on backslashes after the braces are removed. "{1,2},\{3,4}" becomes
        /// "1,2,\3,4", which gives rows "1,2," and "3,4" and a 2x2 array.
        /// </summary>
        private bool Get2Ddata(string strTagData, out int[,] pDataArray)
        {
            char[] seperator = new char[] { '\\' };
            char[] seperator2 = new char[] { ',' };
            string[] pData;
            string[] pData2;
            bool blOk = false;


            strTagData = strTagData.Replace("{", "");
            strTagData = strTagData.Replace("}", "");
            pDataArray = null;
            try
            {
                pData = strTagData.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
                if (pData.Length > 0)
                {
                    pData2 = pData[0].Split(seperator2, StringSplitOptions.RemoveEmptyEntries);
                    // The column count comes from row 0 alone. A later row with more entries
                    // throws IndexOutOfRangeException, and a shorter row leaves its last cells at
                    // 0.
                    pDataArray = new int[pData.Length, pData2.Length];
                    for (int i = 0; i < pData.Length; i++)
                    {
                        pData2 = pData[i].Split(seperator2, StringSplitOptions.RemoveEmptyEntries);
                        for (int j = 0; j < pData2.Length; j++)
                        {
                            pDataArray[i, j] = Convert.ToInt32(pData2[j]);
                        }
                    }
                }

            }
            finally
            {
                blOk = true;
            }
            return blOk;
        }

        /// <summary>
        /// Rows are split on closing braces after the opening braces and backslashes are removed.
        /// "{1,2},\{3,4}" becomes "1,2},3,4}", giving chunks "1,2" and ",3,4". Because empty comma
        /// entries are dropped, the leading comma on the second chunk is ignored, and the result is
        /// a 2x2 array.
        /// </summary>
        private bool Get2Ddata2(string strTagData, out int[,] pDataArray)
        {
            char[] seperator = new char[] { '}' };
            char[] seperator2 = new char[] { ',' };
            string[] pData;
            string[] pData2;
            bool blOk = false;


            strTagData = strTagData.Replace("{", "");
            strTagData = strTagData.Replace("\\", "");
            pDataArray = null;
            try
            {
                pData = strTagData.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
                if (pData.Length > 0)
                {
                    pData2 = pData[0].Split(seperator2, StringSplitOptions.RemoveEmptyEntries);
                    // The width is taken from the first row, as in Get2Ddata.
                    pDataArray = new int[pData.Length, pData2.Length];
                    for (int i = 0; i < pData.Length; i++)
                    {
                        pData2 = pData[i].Split(seperator2, StringSplitOptions.RemoveEmptyEntries);
                        for (int j = 0; j < pData2.Length; j++)
                        {
                            pDataArray[i, j] = Convert.ToInt32(pData2[j]);
                        }
                    }
                }
            }
            finally
            {
                blOk = true;
            }
            return blOk;
        }

        /// <summary>
        /// A block starts at a line containing tag plus "=" and gathers the lines after it until a
        /// line containing "=", an empty line, or the last line of the file. Continuation lines are
        /// joined with no separator, so "IQ_OB_A=64,\" followed by "65" becomes "64,65" once the
        /// backslash and the tag prefix are removed. The line that closes a block is not added to
        /// it. When a tag occurs more than once, each match overwrites the result, so the last one
        /// wins.
        /// </summary>
        public bool Get1DArrayByTag(string strTag, out int[] pDataArray)
        {
            string strLine = "";
            string strTempLine = "";

            bool bTagStarting = false;
            bool bGetData = false;
            pDataArray = null;

            for (int i = 0; i < m_pCfgLine.Count; i++)
            {
                strLine = m_pCfgLine[i];
                if (bTagStarting)
                {

                    // The end of a block is checked before the start test below, so one line
                    // containing "=" can close the current block and also open a new one.
                    if (strLine.Contains("=") || i == m_pCfgLine.Count - 1 || strLine.Equals(""))
                    {
                        bTagStarting = false;
                        strTempLine = strTempLine.Replace("\\", "");
                        strTempLine = strTempLine.Replace(strTag + "=", "");
                        Get1Ddata(strTempLine, out pDataArray);
                        bGetData = true;
                    }
                    else
                    {
                        strTempLine = strTempLine + strLine;
                    }
                }
                if (strLine.Contains(strTag + "="))
                {
                    bTagStarting = true;
                    strTempLine = "";
                    strTempLine = strLine;
                    // A tag on the final line has no following line to close it, so it is parsed
                    // right away.
                    if (i == m_pCfgLine.Count - 1)
                    {
                        bTagStarting = false;
                        strTempLine = strTempLine.Replace("\\", "");
                        strTempLine = strTempLine.Replace(strTag + "=", "");
                        Get1Ddata(strTempLine, out pDataArray);
                        bGetData = true;
                    }
                }
            }
            return bGetData;
        }

        /// <summary>
        /// Unlike the 1D search, this one matches the bare tag without "=" and keeps backslashes,
        /// which Get2Ddata2 removes. A block is parsed once a later line containing "=" closes
        /// it, and a block still open at the end of the file is parsed after the last line.
        /// </summary>
        public bool Get2DArrayByTag(string strTag, out int[,] pDataArray)
        {
            string strLine = "";
            string strTempLine = "";

            bool bTagStarting = false;
            bool bGetData = false;
            pDataArray = null;

            for (int i = 0; i < m_pCfgLine.Count; i++)
            {
                strLine = m_pCfgLine[i];
                if (bTagStarting)
                {

                    // Only a line containing "=" closes the block. Empty lines are added to it and
                    // carry no numbers.
                    if (strLine.Contains("="))
                    {
                        bTagStarting = false;
                        strTempLine = strTempLine.Replace(strTag + "=", "");
                        Get2Ddata2(strTempLine, out pDataArray);
                        bGetData = true;
                    }
                    else
                    {
                        strTempLine = strTempLine + strLine;
                    }
                }
                // The bare tag is matched as a substring. Each match restarts the block, so the
                // last match is the one parsed.
                if (strLine.Contains(strTag))
                {
                    bTagStarting = true;
                    strTempLine = "";
                    strTempLine = strLine;
                }
            }
            // The block is still open here when no later line containing "=" followed the tag.
            if (bTagStarting)
            {
                bTagStarting = false;
                strTempLine = strTempLine.Replace(strTag + "=", "");
                Get2Ddata2(strTempLine, out pDataArray);
                bGetData = true;
            }
            return bGetData;
        }

        /// <summary>
        /// Formats a 2D table as the tag name with "DBG_" removed, then one brace group per row,
        /// joined by ",\". For "DBG_X" and [[1,2],[3,4]] the result is "X{1,2},\{3,4}". No "=" is
        /// written, and a null array or one with zero rows gives an empty string.
        /// </summary>
        static public string GetCfg2DTextByTag(string strTagName, long[,] pTagData)
        {
            string strText = "";

            if (pTagData != null)
            {
                for (int i = 0; i < pTagData.GetLength(0); i++)
                {
                    // Only row 0 starts with the tag name. Later rows are appended to strText.
                    if (i == 0)
                    {
                        strText = strTagName.Replace("DBG_", "");                    }

                    strText = strText + "{";
                    for (int j = 0; j < pTagData.GetLength(1); j++)
                    {
                        if (j == pTagData.GetLength(1) - 1)
                        {
                            strText = strText + pTagData[i, j];
                        }
                        else
                        {
                            strText = strText + pTagData[i, j] + ",";
                        }
                    }
                    if (i == pTagData.GetLength(0) - 1)
                    {
                        strText = strText + "}";
                    }
                    else
                    {
                        strText = strText + "},\\";
                    }
                }
            }
            return strText;
        }

        /// <summary>
        /// For "DBG_IQ_OB_A" and [64,65] the result is "IQ_OB_A=64,65". An empty array gives "",
        /// and a null array throws NullReferenceException when its Length is read.
        /// </summary>
        static public string GetCfg1DTextByTag(string strTagName, long[] pTagData)
        {
            string strText = "";

            for (int j = 0; j < pTagData.Length; j++)
            {
                if (j == 0)
                {
                    strText = strTagName.Replace("DBG_", "") + "=" + pTagData[j];
                }
                else
                {
                    strText = strText + "," + pTagData[j] ;
                }
            }

            return strText;
        }
        #endregion
        #region Parsing IQ
        /// <summary>
        /// Takes row 0 of each of the R, G and B 12-to-10 tables. Exceptions are caught, and their
        /// message becomes the returned string.
        /// </summary>
        public string ParseGamma12to10(out int[] pGammaR,out int[] pGammaG,out int [] pGammaB)
        {
            string strErr = "";
            int[,] pGammaR1;
            int[,] pGammaG1;
            int[,] pGammaB1;
            int nTotalPoint = 256;

            pGammaR = null;
            pGammaG = null;
            pGammaB = null;

            if (m_bOpenFile)
            {
                try
                {
                    Get2DArrayByTag(m_strGammaR12to10Tag, out pGammaR1);
                    Get2DArrayByTag(m_strGammaG12to10Tag, out pGammaG1);
                    Get2DArrayByTag(m_strGammaB12to10Tag, out pGammaB1);
                    // The point count comes from the R table, so the 256 set above is always
                    // replaced. If the R tag was not found, pGammaR1 is null, this line throws,
                    // and the catch returns the exception's message.
                    nTotalPoint = pGammaR1.GetLength(1);

                    if (pGammaR1 != null && pGammaG1 != null && pGammaB1 != null)
                    {
                        pGammaR = new int[nTotalPoint];
                        pGammaG = new int[nTotalPoint];
                        pGammaB = new int[nTotalPoint];

                        // If the G or B row is shorter than the R row, indexing throws, and the
                        // catch reports it.
                        for (int i = 0; i < nTotalPoint; i++)
                        {
                            pGammaR[i] = pGammaR1[0, i];
                            pGammaG[i] = pGammaG1[0, i];
                            pGammaB[i] = pGammaB1[0, i];
                        }
                    }
                }
                catch (Exception e)
                {
                    strErr = e.Message;
                }
            }
            else
            {
                strErr = "IQ file does not exist!";
            }
            return strErr;
        }

        /// <summary>
        /// Works the same way as ParseGamma12to10 but reads the plain gamma tags, keeping row 0 of
        /// each table.
        /// </summary>
        public string ParseGammaTable(out int[] pGammaR, out int[] pGammaG, out int[] pGammaB)
        {
            string strErr = "";
            int[,] pGammaR1;
            int[,] pGammaG1;
            int[,] pGammaB1;
            int nTotalPoint = 256;

            pGammaR = null;
            pGammaG = null;
            pGammaB = null;

            if (m_bOpenFile)
            {
                try
                {
                    Get2DArrayByTag(m_strGammaRTag, out pGammaR1);
                    Get2DArrayByTag(m_strGammaGTag, out pGammaG1);
                    Get2DArrayByTag(m_strGammaBTag, out pGammaB1);
                    nTotalPoint = pGammaR1.GetLength(1);

                    if (pGammaR1 != null && pGammaG1 != null && pGammaB1 != null)
                    {
                        pGammaR = new int[nTotalPoint];
                        pGammaG = new int[nTotalPoint];
                        pGammaB = new int[nTotalPoint];

                        for (int i = 0; i < nTotalPoint; i++)
                        {
                            pGammaR[i] = pGammaR1[0, i];
                            pGammaG[i] = pGammaG1[0, i];
                            pGammaB[i] = pGammaB1[0, i];
                        }
                    }
                }
                catch (Exception e)
                {
                    strErr = e.Message;
                }
            }
            else
            {
                strErr = "IQ file does not exist!";
            }
            return strErr;
        }

        /// <summary>
        /// Returns a 4-element array, or null when no file is open.
        /// </summary>
        public string ParseOBValue(out int[] pObValue)
        {
            string strErr = "";

            pObValue = null;
            if (m_bOpenFile)
            {
                try
                {
                    pObValue = new int[4];
                    int[] pObValue1;
                    Get1DArrayByTag( m_strObValueTag, out pObValue1);

                    // Only the first value of the tag is used, copied into all four slots, so
                    // "IQ_OB_A=64,65" gives {64,64,64,64}. An empty value list throws on index 0,
                    // and the catch reports it.
                    if (pObValue1 != null)
                    {                            
                            pObValue[0] = pObValue1[0];
                            pObValue[1] = pObValue1[0];
                            pObValue[2] = pObValue1[0];
                            pObValue[3] = pObValue1[0];                           
                    }
                }
                catch (Exception e)
                {
                    strErr = e.Message;
                }
            }
            else
            {
                strErr = "IQ file does not exist!";
            }
            return strErr;
        }
        #endregion
    }
}
