/*
 * Splits a rich-text string into plain text runs, newlines, '#' digit shortcuts and '<...>'
 * elements, and reports each one to the callbacks given to SetupCallbacks. ParseString walks the
 * input once and collects characters in the static sElementBuffer. When a '<...>' closes,
 * ParseAttribute splits its content on ';' and ParseKeyValue splits each part on '=', filling the
 * static sAttrMap that is then passed to the element callback. Init must run before any element is
 * parsed, because it allocates sAttrMap. Backslash escapes let the special characters appear
 * literally, and MakePureString adds those escapes to a string.
 */
using System.Text;

//--------------------------------------------------------------------
// class TextParser
// rich text element definition parsing entity
//--------------------------------------------------------------------
public class TextParser
{
    /// <summary>
    /// One attribute of an element; value stays null when the attribute was written without '=', as
    /// in '&lt;bold&gt;'.
    /// </summary>
    public class KeyValue
    {
        public string key;
        public string value;

        public KeyValue()
        {
        }

        public KeyValue(string k, string v)
        {
            key = k;
            value = v;
        }
    }

	// UMGRichTextParser components
	public delegate void cbElement( KeyValue [] attr, int count );
	/// <summary>
	/// cbText is used for text runs, error messages, newlines (called with null) and the digits of
	/// a shortcut.
	/// </summary>
	public delegate void cbText( string text );
    public delegate string cbReplace( string text );


	//----------------------------------------------------------------------
	// internal members
	//----------------------------------------------------------------------
	public const char OPEN_TOKEN = '<';
	public const char CLOSE_TOKEN = '>';

	/// <summary>
	/// A backslash before one of the characters a given stage handles makes that character literal;
	/// before any other character the backslash is kept as text.
	/// </summary>
	public const char DISCARD_TOKEN = '\\';
	public const char ELEMENT_DELIM_TOKEN = ';';
	public const char ATTR_KV_TOKEN = '=';
	public const char SHORTCUT_TOKEN = '#';
	public const char NEWLINE_TOKEN = '\n';

	public const string STRING_SHORTCUT_TOKEN = "#";
	/// <summary>
	/// The count includes the '#' itself, so a shortcut takes at most 3 digits after it.
	/// </summary>
	public const int MAX_SHORTCUT_CHAR = 4;

	/// <summary>
	/// Shared by every instance and by MakePureString; it holds the current text run, element
	/// content or key/value piece and is emptied each time that piece is consumed, so one parse
	/// must finish before another starts.
	/// </summary>
	static StringBuilder sElementBuffer = new StringBuilder( 256 );
    
	/// <summary>
	/// Total length of the text flushed at newlines, before '&lt;' and at the end of input during
	/// the last ParseString call.
	/// </summary>
	public int TextCount;

	cbText callbackText;
	cbElement callbackElement;
	cbText callbackError;
	cbText callbackNewLine;
    cbText callbackShortcut;

	//----------------------------------------------------------------------
	// static members
	//----------------------------------------------------------------------
    static KeyValue[] sAttrMap;
    /// <summary>
    /// Number of filled entries in sAttrMap for the element being parsed; it is set back to 0 once
    /// the element is reported.
    /// </summary>
    static int sAttrCount;

	//----------------------------------------------------------------------
	// internal functions
	//----------------------------------------------------------------------
    public static void Init()
    {
        // Allocates the 32 reusable KeyValue slots only on the first call; later calls keep the
        // same objects.
        if (sAttrMap == null)
        {
            sAttrMap = new KeyValue[32];

            for (int ii = 0; ii < sAttrMap.Length; ++ii)
            {
                sAttrMap[ii] = new KeyValue();
            }
        }
    }

	//----------------------------------------------------------------------
	/// @brief set up the callback parser that handling in the common framework
	//----------------------------------------------------------------------
    public void SetupCallbacks(cbText cbText_, cbElement cbElement_, cbText cbError_, cbText cbNewLine_, cbText _callbackShortcut)
    {
        // Parsing calls these delegates without null checks, so each one that the input triggers
        // must be set before ParseString runs.
        callbackText = cbText_;
        callbackElement = cbElement_;
        callbackError = cbError_;
        callbackNewLine = cbNewLine_;
        callbackShortcut = _callbackShortcut;
    }

	//----------------------------------------------------------------------
    private void ParseKeyValue( string buffer )
    {
        // Splits one ';'-separated part on '=': 'size=12' stores key size with value 12, 'bold'
        // stores key bold with a null value, and 'a=b=c=d' stores a=b and c=d, because an '='
        // after a pending key closes the pair.
        string strKey   = null;
        bool   bSuccess = true;

        for ( int ii = 0; ii < buffer.Length; ++ii )
        {
            char current = buffer[ii];

            switch ( current )
            {
            case DISCARD_TOKEN:
            {
                // '\=' stores a literal '='; a backslash before anything else is kept as a
                // character.
                if ( ii + 1 < buffer.Length )
                {
                    char adheadOne = buffer[ii + 1];
                    if ( adheadOne == ATTR_KV_TOKEN )
                    {
                        sElementBuffer.Append( adheadOne );
                        ii++;
                    }
                    else
                    {
                        sElementBuffer.Append( current );
                    }
                }
                else
                {
                    sElementBuffer.Append( current );
                }

            }
            break;

            case ATTR_KV_TOKEN:
                {
                    // An '=' with nothing collected before it, as in '=red', reports an error; the
                    // loop goes on, but bSuccess stops the trailing piece from being stored.
                    if ( sElementBuffer.Length > 0 )
                    {
                        if ( strKey == null )
                        {
                            strKey = sElementBuffer.ToString();
                        }
                        else
                        {
                            sAttrMap[ sAttrCount ].key = strKey;
                            sAttrMap[ sAttrCount ].value = sElementBuffer.ToString();

                            ++sAttrCount;
                            strKey = null;
                        }

                        sElementBuffer.Length = 0;
                    }
                    else
                    {
                        callbackError( string.Format( "[attr] missing key of string \"{0}\"", buffer ) );
                        bSuccess = false;
                    }
                }
                break;

            default:
                sElementBuffer.Append( current );
                break;
            }

        }


        // Flushes the last piece: with a pending key it becomes that key's value, otherwise it
        // becomes a key with no value.
        if ( bSuccess && sElementBuffer.Length > 0 )
        {
            if ( strKey != null )
            {
                sAttrMap[ sAttrCount ].key = strKey;
                sAttrMap[ sAttrCount ].value = sElementBuffer.ToString();

                ++sAttrCount;
            }
            else
            {
                sAttrMap[ sAttrCount ].key = sElementBuffer.ToString();
                sAttrMap[ sAttrCount ].value = null;
                ++sAttrCount;
            }

            sElementBuffer.Length = 0;
        }

    }

	//----------------------------------------------------------------------
    private void ParseAttribute( string buffer )
    {
        // Splits element content on ';' and passes each non-empty part to ParseKeyValue, so
        // 'color=red;;bold' yields color=red and bold, with the empty part skipped.
        for ( int ii = 0; ii < buffer.Length; ++ii )
        {
            char current = buffer[ii];

            switch ( current )
            {
            case DISCARD_TOKEN:
            {
                if ( ii + 1 < buffer.Length )
                {
                    char adheadOne = buffer[ii + 1];
                    // Only '\;' is unescaped here; '\=' keeps its backslash so ParseKeyValue can
                    // unescape it.
                    if ( adheadOne == ELEMENT_DELIM_TOKEN )
                    {
                        sElementBuffer.Append( adheadOne );
                        ii++;
                    }
                    else
                    {
                        sElementBuffer.Append( current );
                    }
                }
                else
                {
                    sElementBuffer.Append( current );
                }
            }
            break;

            case ELEMENT_DELIM_TOKEN:
            {
                if ( sElementBuffer.Length > 0 )
                {
                    string content = sElementBuffer.ToString();
                    // The buffer is copied and cleared before ParseKeyValue, which builds its
                    // pieces in the same buffer.
                    sElementBuffer.Length = 0;

                    ParseKeyValue( content );
                }
            }
            break;

            default:
            {
                sElementBuffer.Append( current );
            }
            break;
            }
        }


        if ( sElementBuffer.Length > 0 )
        {
            string content = sElementBuffer.ToString();
            sElementBuffer.Length = 0;

            ParseKeyValue( content );
        }

    }

    /// <summary>
    /// 解析短cut
    /// </summary>
    void HandleShortcut()
    {
        // Sends the collected digits to the shortcut callback, then clears the buffer and the
        // attribute count.
        string shortcut = sElementBuffer.ToString();
        callbackShortcut(shortcut);
        sElementBuffer.Length = 0;
        sAttrCount = 0;
    }

	//----------------------------------------------------------------------
	// interface
	//----------------------------------------------------------------------
    public void ParseString( string buffer, bool bSupportShortcut=false )
    {
        // TextCount and the attribute count start fresh for every call; attributes then collect in
        // sAttrMap until '>' reports them.
        TextCount = 0;

        bool bInElemement = false;
        sAttrCount = 0;

        for ( int ii = 0; ii < buffer.Length; ++ii )
        {
            char current = buffer[ii];

            switch ( current )
            {
            // A newline flushes the current text, even when it is empty, and then signals the line
            // break.
            case NEWLINE_TOKEN:
                {
                    string text = sElementBuffer.ToString();
                    sElementBuffer.Length = 0;

                    callbackText( text );
                    TextCount += text.Length;

                    callbackNewLine( null );
                }
                break;
			case DISCARD_TOKEN:
				{
                    if (ii + 1 < buffer.Length)
                    {
                        char adheadOne = buffer[ii + 1];

                        // '\<', '\>' and '\\' become the bare character; other escapes such as
                        // '\;' keep the backslash, so ParseAttribute and ParseKeyValue still see
                        // them.
                        switch (adheadOne)  // if have special char, discard token, others also gets into buffer
                        {
                            case OPEN_TOKEN:
                            case CLOSE_TOKEN:
                            case DISCARD_TOKEN:                            
                                sElementBuffer.Append(adheadOne);
                                ii++;
						        break;                            

                            default:
                                sElementBuffer.Append(current);
                                break;
                        }
                    }
                    else
                    {
                        sElementBuffer.Append(current);
				}
				}
                break;
            case OPEN_TOKEN:
                {
                    // Text collected before '<' is flushed first, so an element is reported
                    // between the text runs around it.
                    if ( sElementBuffer.Length > 0 )
                    {
                        // output text string
                        string content = sElementBuffer.ToString();

                        callbackText(content);
                        TextCount += content.Length;

                        sElementBuffer.Length = 0;
                    }

                    bInElemement = true;
                }
                break;
            case CLOSE_TOKEN:
                {
                    if ( bInElemement )
                    {
                        // '<>' reports nothing; content that yields no attributes, such as '<;>',
                        // reports an error instead.
                        if ( sElementBuffer.Length > 0 )
                        {
                            string content = sElementBuffer.ToString();
                            sElementBuffer.Length = 0;

                            ParseAttribute( content );

                            if ( sAttrCount > 0 )
                            {
                                // The callback receives the static sAttrMap: only the first count
                                // entries belong to this element, and the next element overwrites
                                // them, so a callback must copy anything it keeps.
                                callbackElement( sAttrMap, sAttrCount );

                                sAttrCount = 0;
                            }
                            else
                            {
                                callbackError( string.Format( "[parser] missing token \"{0}\"", content ) );
                            }
 
                        }

                        bInElemement = false;
                    }
                    else
                    {
                        // A '>' outside an element is reported as an error and then kept as
                        // literal text.
                        callbackError( string.Format( "[parser] missing token {0} at {1}", OPEN_TOKEN, ii ) );
                        sElementBuffer.Append( current );
                    }

                }
                break;

            case ELEMENT_DELIM_TOKEN:
            // Outside an element ';' and '=' are plain characters; inside one they are collected
            // as they are, so ParseAttribute can split the content later.
            case ATTR_KV_TOKEN:
                {
                    sElementBuffer.Append( current );
                }
                break;
            case SHORTCUT_TOKEN:
                {
                        // output text
                    if (sElementBuffer.Length > 0)
                    {
                        string content = sElementBuffer.ToString();
                        callbackText(content);
                        sElementBuffer.Length = 0;
                    }
                    // pass possible shortcut is max 4
                        int shortcutStart = ii;
                    // Reads up to 3 digits after '#': '#12a' sends '12' to the shortcut callback
                    // and carries on at 'a', while '#x' sends a literal '#' as text.
                    for (int i = 1; i < MAX_SHORTCUT_CHAR; ++i)
                        {
                        if( shortcutStart + i >= buffer.Length ) // out of buffer
                        break;
                        // check shortcut value
                        char c = buffer[shortcutStart + i];
                        if (char.IsDigit(c))
                        {
                            sElementBuffer.Append(c);
                            ii++;
                        }
                        else
                        {
                            break;
                }
                        }
                        
                    if( sElementBuffer.Length > 0 ) // shortcut do have something
                    {
                        HandleShortcut();
                } 
                else
                {
                        callbackText(STRING_SHORTCUT_TOKEN);
                        sElementBuffer.Length = 0;
                }

                }
                break;
            default:
                {
                    sElementBuffer.Append( current );
                }
                break;
            }
        }

        // overrun
        if ( bInElemement )
        {
            // Input ended inside an element; its collected content is then flushed below as plain
            // text.
            callbackError( string.Format( "[parser] missing token {0} ", CLOSE_TOKEN ) );
        }

        if ( sElementBuffer.Length > 0 )
        {
            // output text string
            string content = sElementBuffer.ToString();

            callbackText( content );
            TextCount += content.Length;

            sElementBuffer.Length = 0;
        }
    }

	//----------------------------------------------------------------------
	/// @brief atom function that taken from the original string and add 
	///			the escape scripts properly
	//----------------------------------------------------------------------
	/// @param[in]	input 	the input string to be parsed 
	/// @retval		output 	the output string that generated and return 
	//----------------------------------------------------------------------
	public static string MakePureString( string input )
	{
		// Clears the shared buffer first, so it discards any content a parse in progress has
		// collected.
		sElementBuffer.Length = 0;

		for ( int ii = 0; ii < input.Length; ++ii )
		{
			char current = input[ii];

			switch ( current )
			{
			// Prefixes each of these five characters with a backslash, so 'a<b=c' becomes
			// 'a\<b\=c'; '#' and newlines are copied unchanged.
			case ELEMENT_DELIM_TOKEN:
			case OPEN_TOKEN:
			case ATTR_KV_TOKEN:
			case CLOSE_TOKEN:
			case DISCARD_TOKEN:
			{
				sElementBuffer.Append( DISCARD_TOKEN );
			}
			break;
			}

			sElementBuffer.Append( current );
		}

		return sElementBuffer.ToString();
	}

}
