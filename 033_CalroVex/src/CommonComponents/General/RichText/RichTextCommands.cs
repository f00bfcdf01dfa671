using System;
using System.Collections.Generic;
using System.Globalization;

namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// One entry of the rich text command list: the command word and how its value is read.
    /// </summary>
    public sealed class RichTextCommandDefinition
    {
        public RichTextCommandDefinition(string name, bool expectValue, bool terminatedWithQuestionMark = false)
        {
            Name = name;
            ExpectValue = expectValue;
            TerminatedWithQuestionMark = terminatedWithQuestionMark;
        }

        /// <summary>
        /// The command word without the leading backslash.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// True when a number follows the command word.
        /// </summary>
        public bool ExpectValue { get; }

        /// <summary>
        /// True when the number ends at a question mark (a unicode character reference).
        /// </summary>
        public bool TerminatedWithQuestionMark { get; }
    }

    /// <summary>
    /// The rich text commands the handler knows. The position of each command in CommandList is
    /// the command index RichTextHandler switches on.
    /// </summary>
    public static class RichTextCommands
    {
        public const string ColorTableCommand = "colortbl";
        public const string FontTableCommand = "fonttbl";

        public static readonly IList<RichTextCommandDefinition> CommandList = new List<RichTextCommandDefinition>
        {
            new RichTextCommandDefinition("v", false),              // 0 hide text after
            new RichTextCommandDefinition("pard", false),           // 1 in body of document
            new RichTextCommandDefinition("v0", false),             // 2 show text after
            new RichTextCommandDefinition("ansi", false),           // 3 change text according to alphabet
            new RichTextCommandDefinition("deff", true),            // 4 font select
            new RichTextCommandDefinition(FontTableCommand, false), // 5 font table
            new RichTextCommandDefinition(ColorTableCommand, false),// 6 color table
            new RichTextCommandDefinition("red", true),             // 7
            new RichTextCommandDefinition("green", true),           // 8
            new RichTextCommandDefinition("blue", true),            // 9
            new RichTextCommandDefinition("deftab", true),          // 10 tab size
            new RichTextCommandDefinition("super", false),          // 11
            new RichTextCommandDefinition("sub", false),            // 12
            new RichTextCommandDefinition("nosupersub", false),     // 13
            new RichTextCommandDefinition("line", false),           // 14
            new RichTextCommandDefinition("integral", false),       // 15
            new RichTextCommandDefinition("shppict", false),        // 16 optional picture
            new RichTextCommandDefinition("nonshppict", false),     // 17 optional text
            new RichTextCommandDefinition("fcharset", true),        // 18
            new RichTextCommandDefinition("fnil", false),           // 19
            new RichTextCommandDefinition("stylesheet", false),     // 20 long form
            new RichTextCommandDefinition("info", false),           // 21 ink long form
            new RichTextCommandDefinition("rtf", true),             // 22 rich text
            new RichTextCommandDefinition("*", false),              // 23 optional text
            new RichTextCommandDefinition("'", false),              // 24 hexadecimal character
            new RichTextCommandDefinition("outl", false),           // 25 font outline line
            new RichTextCommandDefinition("b0", false),             // 26 bold off
            new RichTextCommandDefinition("i0", false),             // 27 italic off
            new RichTextCommandDefinition("dn", true),              // 28 subscript by half points
            new RichTextCommandDefinition("up", true),              // 29 superscript by half points
            new RichTextCommandDefinition("qc", false),             // 30 align center
            new RichTextCommandDefinition("ql", false),             // 31 align near
            new RichTextCommandDefinition("qr", false),             // 32 align far
            new RichTextCommandDefinition("par", false),            // 33 paragraph
            new RichTextCommandDefinition("i", false),              // 34 italic on
            new RichTextCommandDefinition("b", false),              // 35 bold on
            new RichTextCommandDefinition("tab", false),            // 36
            new RichTextCommandDefinition("fs", true),              // 37 font size
            new RichTextCommandDefinition("cf", true),              // 38 color index
            new RichTextCommandDefinition("symbol", false),         // 39 symbol character
            new RichTextCommandDefinition("f", true),               // 40 font selection
            new RichTextCommandDefinition("plain", false),          // 41
            new RichTextCommandDefinition("plot", false),           // 42
            new RichTextCommandDefinition("u", true, true),         // 43 symbol (unicode character)
            new RichTextCommandDefinition("picres", false),         // 44 picture resolution
            new RichTextCommandDefinition("pict", false),           // 45 picture
            new RichTextCommandDefinition("wbitmap", true),         // 46 device dependent bitmap
            new RichTextCommandDefinition("wbmbitspixel", true),    // 47
            new RichTextCommandDefinition("wbmplanes", true),       // 48
            new RichTextCommandDefinition("wbmwidthbytes", true),   // 49
            new RichTextCommandDefinition("picw", true),            // 50
            new RichTextCommandDefinition("pich", true),            // 51
            new RichTextCommandDefinition("tasymbol", false),       // 52 TA symbol
            new RichTextCommandDefinition("ul", false),             // 53 underline on
            new RichTextCommandDefinition("ulnone", false),         // 54 underline off
        };

        /// <summary>
        /// The index in CommandList of the given command word (which may still carry its numeric
        /// value, for example "fs24"), or -1 when it is not a known command. An exact match wins;
        /// otherwise the longest command that expects a value and is followed by a number.
        /// </summary>
        public static int FindMatchingCommand(string command)
        {
            if (string.IsNullOrEmpty(command))
            {
                return -1;
            }

            int best = -1;
            for (int i = 0; i < CommandList.Count; i++)
            {
                RichTextCommandDefinition definition = CommandList[i];
                if (string.CompareOrdinal(command, definition.Name) == 0)
                {
                    return i;
                }

                if (command.StartsWith(definition.Name, StringComparison.Ordinal))
                {
                    char next = command[definition.Name.Length];
                    bool matches = definition.Name == "'" || (definition.ExpectValue && (char.IsDigit(next) || next == '-'));
                    if (matches && (best < 0 || CommandList[best].Name.Length < definition.Name.Length))
                    {
                        best = i;
                    }
                }
            }

            return best;
        }
    }

    /// <summary>
    /// A command read from rich text: its index in RichTextCommands.CommandList (-1 when unknown),
    /// the command word as written (with its value) and the value.
    /// </summary>
    public sealed class Command
    {
        public Command(int commandId, string name)
            : this(commandId, name, 0)
        {
        }

        public Command(int commandId, string name, int value)
        {
            CommandId = commandId;
            Name = name ?? string.Empty;
            Value = value;
        }

        public int CommandId { get; }

        public string Name { get; }

        public int Value { get; }

        /// <summary>
        /// The length of the command word as written, without the leading backslash.
        /// </summary>
        public int Length
        {
            get { return Name.Length; }
        }

        public bool KnownCommand
        {
            get { return CommandId >= 0; }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "\\{0}", Name);
        }
    }
}
