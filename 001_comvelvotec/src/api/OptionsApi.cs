using System;
using System.Collections.Generic;
using System.Text;
using com.velvotec.api.enums;
using com.velvotec.api.enums.gui;
using com.velvotec.api.options;
using com.velvotec.utilities.java;

// OptionsApi
namespace com.velvotec.api
{
    /// <summary>
    /// Option values are stored as strings, one per Option, at that option's position; the list
    /// size must match Option.values().
    /// </summary>
    public class OptionsApi
    {
        private static readonly String NL = Environment.NewLine;

        /// <summary>
        /// Static, so a call to vscodeJson2Table changes ID handling for all instances.
        /// </summary>
        private static bool licenseOK = true; // do check for tests

        protected internal readonly List<string> values;


        /// <summary>
        /// all option values are held in the list values
        /// </summary>
        public OptionsApi()
        {
            values = new List<string>();
            values.AddRange(getValuesDefaultList());
        }

        /// <summary>
        /// the DB selected in the options
        /// </summary>
        /// <returns></returns>
        public virtual DB getDb()
        {
            // Converts the stored GUI text back to a DB each time it is called.
            return DB.getFromGuiText(values[Option.SRCE_DB.getPos()]);
        }

        /// <summary>
        /// check for a particular DB. Returns false for db null
        /// used in OutputSQL
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public virtual bool ist(DB db)
        {
            if (db == null)
            {
                return false;
            }

            return db == getDb();
        }

        /// <summary>
        /// check if not a particular DB.
        /// Returns false for db null
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public virtual bool istnot(DB db)
        {
            // Also false for a null db, so istnot is not the negation of ist there.
            if (db == null)
            {
                return false;
            }

            return !(db == getDb());
        }

        /// <summary>
        /// true or false
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public virtual bool ist(Option o)
        {
            // Only "true", case-insensitive and trimmed, counts; any other value is not true.
            return values[o.getPos()].Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// true if the option is explicitly false
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public virtual bool istnot(Option o)
        {
            // Only an explicit "false" counts; a value such as "null" makes both ist and istnot
            // false.
            return values[o.getPos()].Trim().Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// true if either of the options provided is true
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        public virtual bool ist(params Option[] options)
        {
            // Returns false for an empty array.
            foreach (Option o in options)
            {
                if (values[o.getPos()].Trim().Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// check for a particular SQL language
        /// DROP-DOWN list option
        /// </summary>
        /// <param name="fl"></param>
        /// <returns></returns>
        public virtual bool ist(FormatLanguage fl)
        {
            return FormatLanguage.getFromGuiText(values[Option.OUTPUT_LANGUAGE.getPos()]) == fl;
        }

        /// <summary>
        /// check for a particular case for Non-keywords
        ///  DROP-DOWN list option
        /// </summary>
        /// <param name="cnk"></param>
        /// <returns></returns>
        public virtual bool ist(CaseNonKeyword cnk)
        {
            return CaseNonKeyword.getFromString(values[Option.CASE_NONKEYWORDS.getPos()]) == cnk;
        }

        /// <summary>
        /// check for a particular case for Keywords
        ///  DROP-DOWN list option
        /// </summary>
        /// <param name="ck"></param>
        /// <returns></returns>
        public virtual bool ist(CaseKeyword ck)
        {
            return CaseKeyword.getFromString(values[Option.CASE_KEYWORDS.getPos()]) == ck;
        }

        /// <summary>
        /// check for a particular case statement option
        ///  DROP-DOWN list option
        /// </summary>
        /// <param name="cs"></param>
        /// <returns></returns>
        public virtual bool ist(CaseStatement cs)
        {
            return CaseStatement.getFromString(values[Option.CASE_STATEMENT.getPos()]) == cs;
        }

        /// <summary>
        /// check for a particular spacing option for brackets
        ///  DROP-DOWN list option
        /// </summary>
        /// <param name="sp"></param>
        /// <returns></returns>
        public virtual bool ist(SpacesBracket sp)
        {
            return SpacesBracket.getFromString(values[Option.WHSP_BRACKET.getPos()]) == sp;
        }

        public virtual bool ist(EmptyLines el)
        {
            return EmptyLines.getFromString(values[Option.EDIT_DELETE_EMPTYLINES.getPos()]) == el;
        }

        public virtual bool ist(SpacesComma sp)
        {
            return SpacesComma.getFromString(values[Option.WHSP_COMMA.getPos()]) == sp;
        }

        public virtual bool ist(SpacesEqual sp)
        {
            return SpacesEqual.getFromString(values[Option.WHSP_EQUAL.getPos()]) == sp;
        }

        protected internal virtual String getLineSeparator()
        {
            return NL;
        }

        /// <summary>
        /// get an interger for a particular OptionsApi
        /// using Option#getOptionPos()
        /// </summary>
        /// <param name="opt"></param>
        /// <returns></returns>
        public virtual int getInt(Option opt)
        {
            try
            {
                // Non-numeric values raise NotSupportedException; values outside the Int32 range
                // raise OverflowException, which is not caught here.
                return Int32.Parse(values[opt.getPos()]);
            }
            catch (FormatException )
            {
                throw new NotSupportedException(
                    "*** getInt non numeric Otpion: " + opt.ToString() + opt.getPos() + " value  : *" + values[opt.getPos()] +
                    "*");
            }
        }

        /// <summary>
        /// special method to get the the number of spaces per Lvl
        /// </summary>
        /// <returns></returns>
        public virtual short getSpacesPerLvl()
        {
            // Throws if the stored value is not a valid Int16.
            return Int16.Parse(values[Option.GEN_NBR_SPACES_INDENT.getPos()]);
        }

        public virtual String get(Option opt)
        {
            return values[opt.getPos()];
        }

        /// <summary>
        /// in gui.getSqlStart() set Name of variable
        /// </summary>
        /// <returns></returns>
        public virtual String getSqlStart()
        {
            FormatLanguage fl = FormatLanguage.getFromText(values[Option.OUTPUT_LANGUAGE.getPos()]);
            String s = fl.getSqlStart();

            // Custom languages get a line break after the start text, and the variable placeholder
            // is replaced by the configured name.
            if (fl != FormatLanguage.SQL)
            {
                s += NL; // insert a new line for all custom languages
                return s.Replace("{my-var}", values[Option.MY_VARIABLENAME.getPos()]);
            }

            return s;
        }

        public virtual String getSqlLineStart()
        {
            return FormatLanguage.getFromText(values[Option.OUTPUT_LANGUAGE.getPos()]).getLineStart()
                .Replace("{my-var}", values[Option.MY_VARIABLENAME.getPos()]);
        }

        public virtual String getSqlLineEnd()
        {
            return FormatLanguage.getFromText(values[Option.OUTPUT_LANGUAGE.getPos()]).getLineEnd();
        }

        public virtual String getSqlEnd()
        {
            string additionalLine = "";
            // The extra line break before the end text applies only to the CUSTOM language.
            if (FormatLanguage.getFromText(get(Option.OUTPUT_LANGUAGE)) == FormatLanguage.CUSTOM)
            {
                // add a new line if necessary
                if (ist(Option.LBB_LASTLINESUFFIX))
                {
                    additionalLine += NL;
                }
            }

            return additionalLine + FormatLanguage.getFromText(values[Option.OUTPUT_LANGUAGE.getPos()]).getSqlEnd();
        }

        public virtual void set(CaseKeyword c)
        {
            values[Option.CASE_KEYWORDS.getPos()] = c.getText();
        }


        public virtual void set(SpacesEqual sp)
        {
            values[Option.WHSP_EQUAL.getPos()] = sp.getText();
        }

        public virtual void set(SpacesComma sp)
        {
            values[Option.WHSP_COMMA.getPos()] = sp.getText();
        }

        public virtual void set(SpacesBracket sp)
        {
            values[Option.WHSP_BRACKET.getPos()] = sp.getText();
        }

        public virtual void set(CaseNonKeyword c)
        {
            values[Option.CASE_NONKEYWORDS.getPos()] = c.getText();
        }

        public virtual void set(SQLAutoIndent s)
        {
            values[Option.GEN_SQL_AUTO_IND.getPos()] = s.getText();
        }

        public virtual void set(CaseStatement c)
        {
            values[Option.CASE_STATEMENT.getPos()] = c.getText();
        }
        
        public virtual void set(FormatLanguage f)
        {
            values[Option.OUTPUT_LANGUAGE.getPos()] = f.getText();
        }
        
        public virtual void set(EmptyLines el)
        {
            values[Option.EDIT_DELETE_EMPTYLINES.getPos()] = el.getText();
        }

        /// <summary>
        /// set the interger for a particular OptionsApi
        /// using Option#getOptionPos()
        /// Only for values which really accept an integer only
        /// and shall to be checked before call
        /// </summary>
        /// <param name="opt"></param>
        /// <param name="s"></param>
        public virtual void setInt(Option opt, String s)
        {
            int i;
            try
            {
                i = Int32.Parse(s);
            }
            catch (FormatException)
            {
                throw new NotSupportedException(
                    "*** setInt Non numeric Value : " + opt.ToString() + opt.getPos() + " value : *" + s + "*");
            }

            // Parsing and re-printing normalises the text, so "007" is stored as "7".
            values[opt.getPos()] = i.ToString(); //remove leading 0 etc.
        }

        /// <summary>
        /// set the interger for a particular OptionsApi
        /// using Option#getOptionPos()
        /// Only for values which really accept an integer only
        /// and error checking not implemented here
        /// </summary>
        /// <param name="opt"></param>
        /// <param name="s"></param>
        /// <param name="limit"></param>
        public virtual void setIntMaxLimit(Option opt, String s, int limit)
        {
            int i;
            try
            {
                // Caps the value at limit, so with limit 10 the text "25" is stored as "10".
                i = Math.Min(limit, Int32.Parse(s));
            }
            catch (FormatException)
            {
                throw new NotSupportedException("*** setIntMin Non numeric Value : " + opt.ToString() + " opt.pos:" +
                                                opt.getPos() + " value : *" + s + "*");
            }

            values[opt.getPos()] = i.ToString();
        }

        public virtual void setIntMinLimit(Option opt, String s, int limit)
        {
            int i;
            try
            {
                // Raises the value to at least limit, so with limit 0 the text "-3" is stored as
                // "0".
                i = Math.Max(limit, Int32.Parse(s));
            }
            catch (FormatException)
            {
                throw new NotSupportedException("*** setIntMin Non numeric Value : " + opt.ToString() + " opt.pos:" +
                                                opt.getPos() + " value : ->" + s + "<-");
            }

            values[opt.getPos()] = i.ToString();
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", which ist still reads because the comparison
        /// ignores case.
        /// </summary>
        public virtual void set(Option opt, bool b)
        {
            set(opt, b.ToString());
        }

        /// <summary>
        /// set the DB used for formatting in command line
        /// </summary>
        /// <param name="db"></param>
        public virtual void set(DB db)
        {
            values[Option.SRCE_DB.getPos()] = db.getGuiText();
        }

        public virtual void set(Option opt, int i)
        {
            set(opt, i.ToString());
        }

        public virtual void set(Option opt, String s)
        {
            // An empty string resets the option to its default rather than storing empty text.
            if (s.Length == 0)
            {
                setDefault(opt);
            }
            else
            {
                values[opt.getPos()] = s;
            }
        }

        public virtual void setDefault(Option opt)
        {
            values[opt.getPos()] = opt.getDefault();
        }

        /// <summary>
        /// check the option value against the class of the option
        /// </summary>
        /// <param name="optionValue"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        private static bool checkOptionValue(String optionValue, int i)
        {
            // Validates against the value type declared for the option at ordinal i.
            var cl = Option.getFromOrdinal(i).getOptionClass();

            if (cl == typeof(bool))
            {
                //all Boolean using BooleanOption
                if (!optionValue.Equals("false", StringComparison.OrdinalIgnoreCase) &&
                    !optionValue.Equals("true", StringComparison.OrdinalIgnoreCase) &&
                    !optionValue.Equals("null", StringComparison.OrdinalIgnoreCase)
                )
                {
                    return false;
                }

                return true;
            }
            if (cl == typeof(Int32))
            {
                //all int using IntegerOption
                try
                {
                    int.Parse(optionValue);
                    return true;
                }
                catch (FormatException )
                {
                    return false;
                }
            }

            if (cl == typeof(String))
            {
                //all Strings using SimpleOption
                return true;
            }

            if (cl == typeof(FormatLanguage))
            {
                return FormatLanguage.checkFromStringOK(optionValue);
            }
            if (cl == typeof(CaseKeyword))
            {
                return CaseKeyword.checkFromStringOK(optionValue);
            }
            if (cl == typeof(CaseNonKeyword))
            {
                return CaseNonKeyword.checkFromStringOK(optionValue);
            }
            if (cl == typeof(CaseStatement))
            {
                return CaseStatement.checkFromStringOK(optionValue);
            }
            if (cl == typeof(SQLAutoIndent))
            {
                return SQLAutoIndent.checkFromStringOK(optionValue);
            }
            if (cl == typeof(DB))
            {
                return DB.checkGuiTextExists(optionValue);
            }
            if (cl == typeof(SpacesBracket))
            {
                return SpacesBracket.checkFromStringOK(optionValue);
            }

            if (cl == typeof(SpacesComma))
            {
                return SpacesComma.checkFromStringOK(optionValue);
            }

            if (cl == typeof(SpacesEqual))
            {
                return SpacesEqual.checkFromStringOK(optionValue);
            }

            if (cl == typeof(EmptyLines))
            {
                return EmptyLines.checkFromStringOK(optionValue);
            }

            // Types not listed here accept any value.
            return true;
        }

        /// <summary>
        /// Writes one "name" : "value" pair per line in option order; the list index must line up
        /// with Option ordinals.
        /// </summary>
        private static String table2Json(IList<String> valueList)
        {
            StringBuilder sb = new StringBuilder();
            int opt = 0;
            sb.Append("{").Append(NL);
            foreach (String value in valueList)
            {
                sb.Append("    \"");
                sb.Append(Option.getFromOrdinal(opt).ToString());
                sb.Append("\" : \"");
                // Double quotes become two single quotes and line breaks are removed so every
                // value stays on one line; json2Table reverses the quote change.
                sb.Append(value.Trim().Replace("\"", "''").Replace(NL, ""));
                sb.Append("\"");
                // No comma after the last entry.
                if (opt < (valueList.Count - 1))
                {
                    sb.Append(",");
                }

                opt++;
                sb.Append(NL);
            }

            sb.Append("}");
            return sb.ToString().Trim();
        }

        public virtual List<string> getValuesList()
        {
            return values;
        }

        private static List<string> getValuesDefaultList()
        {
            var defaultValues = new List<string>();
            foreach (Option o in Option.values())
            {
                defaultValues.Add(o.getDefault().Trim());
            }

            return defaultValues;
        }

        public static string table2JsonDefault()
        {
            return table2Json(getValuesDefaultList()); //call static
        }

        /// <summary>
        /// Exports all options into a JSON object string
        /// </summary>
        /// <returns></returns>
        public virtual string table2Json()
        {
            return table2Json(getValuesList());
        }

        /// <summary>
        /// called from VSCODE without license check
        /// </summary>
        /// <param name="jsonString"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public virtual string vscodeJson2Table(String jsonString, bool b)
        {
            // Sets the static licence flag, which affects every later json2Table call.
            licenseOK = b;
            return json2Table(jsonString);
        }

        /// <summary>
        /// Unload JSON and imports all option
        /// with only valid options. Invalid are not modified
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        public virtual string json2Table(String jsonString)
        {
            //the result
            String errorId = "";

            //tokenizer
            StringTokenizerUtil st = new StringTokenizerUtil(jsonString.TrimEnd(new char[0]),
                NL,
                false);

            //loop through tokenizer (lines)
            while (st.hasMoreTokens())
            {
                // Each line is parsed on its own, so a pair split over two lines is skipped.
                String line = st.nextToken().Trim();
                // not empty must contain :

                String[] keyValue = line.Split("\"", true);
                IList<String> keyValueList = new List<String>(keyValue);
                // A line such as "Key" : "" splits into three parts ending in ":"; an empty value
                // is appended to keep four parts, and the line is then read like any other.
                if ((keyValueList.Count == 3) && keyValueList[keyValueList.Count - 1].Trim().Equals(":"))
                {
                    keyValueList.Add(""); // false array will be one to small -> parts[3]
                }
                {
                    // Lines with fewer than four parts, such as the braces, are ignored.
                    if (keyValueList.Count < 4)
                    {
                        continue;
                    }

                    // {    "Paren" : "false", => parts[1]ffff,parts[2] ffffff,parts[3] ffffff
                    String optionString = keyValueList[1].Trim();

                    //check for ID
                    String optionID = "";
                    if (licenseOK)
                    {
                        // IDs are mapped to option names by their first five characters; with the
                        // licence flag both "ID" and "iD" prefixes are accepted and upper-cased.
                        if ((optionString.StartsWith("ID", StringComparison.Ordinal)
                              || optionString.StartsWith("iD", StringComparison.Ordinal)))
                        {
                            optionID = optionString;
                            optionString = Option.getNameFromID(
                                optionString.Substring(0, 5).ToUpper());
                        }
                    }
                    else
                    {
                        if ((optionString.StartsWith("ID", StringComparison.Ordinal)))
                        {
                            optionID = optionString;
                            optionString = Option.getNameFromID(
                                optionString.Substring(0, 5)); // remove hex like ID00c"
                        }
                    }

                    int optionPos = Option.getOrdinalFromString(optionString);
                    if (optionPos < 0)
                    {
                        continue; // continue if optionstring does not match value
                    }

                    // Reverses the quote escaping done in table2Json.
                    string optionValue = keyValueList[3].Trim().Replace("''", "\"");
                    // For this ID the value is stored as GUI text and is converted before
                    // checking.
                    if (optionID.Equals("ID001"))
                    {
                        optionValue = FormatLanguage.getTextFromGuiText(optionValue);
                    }

                    // Invalid values leave the current value unchanged.
                    if (checkOptionValue(optionValue, optionPos)) //does it need further checks == true or false
                    {
                        //is OK - set new value in gui.getValue-list
                        values[optionPos] = optionValue; // good code -> write
                    }
                    else
                    {
                        //has error - assign id number
                        errorId = optionID;
                    }
                }
            } //end of while
            return errorId;
        }
    }
}
