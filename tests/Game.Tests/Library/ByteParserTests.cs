/*
 * Checks the binary record format. A BaseStorageItem subclass declares its column types and names,
 * ByteParser turns its values into bytes and back, and a short or null byte array yields default
 * values. It also covers what Init refuses and how a mistyped value is reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Obravel.ClientServerAPI.Models.Storage;
using Obravel.ClientServerAPI.Utils.Parser;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;
using Xunit;

namespace Game.Tests.Library
{
    /// <summary>
    /// A record of three columns, as the game's storage items declare theirs.
    /// </summary>
    public class PriceItem : BaseStorageItem
    {
        /// <summary>
        /// The list's order fixes each column's index, the one Get&lt;T&gt; reads in the properties
        /// below.
        /// </summary>
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get { return new List<BaseDataType> { BaseLibrary.Int, BaseLibrary.String, BaseLibrary.IntArray }; }
        }

        protected override string[] DescriptionSource
        {
            // Names in the same order; ToString prints each one quoted beside its value.
            get { return new[] { "gold", "name", "items" }; }
        }

        public int Gold { get { return Get<int>(0); } }
        public string Name { get { return Get<string>(1); } }
        public int[] Items { get { return Get<int[]>(2); } }
    }

    public class ByteParserTests
    {
        public ByteParserTests()
        {
            // Installs a logger at every level, since a warning written with no logger set throws,
            // as the log tests show.
            MemoryLog.Install();
        }

        [Fact]
        public void RecordsEncodeAndDecodeThroughTheBinder()
        {
            var written = new PriceItem();
            Assert.True(written.Init(new object[] { 250, "Sword", new[] { 3, 4 } }));
            var bytes = ByteParser.ToByteArray(written.BaseDataTypes, written.Data);

            var read = new PriceItem();
            Assert.True(read.Init(bytes));
            Assert.Equal(250, read.Gold);
            Assert.Equal("Sword", read.Name);
            Assert.Equal(new[] { 3, 4 }, read.Items);
            // An array column prints as its type name, not its items.
            Assert.Equal("\"gold\" = 250; \"name\" = Sword; \"items\" = System.Int32[]; ", read.ToString());
        }

        [Fact]
        public void ShortMessageIsReadAsDefaults()
        {
            var stream = new MemoryStream();
            // Only a 4-byte int is written, so the string and byte array columns find no bytes and
            // come back as empty defaults.
            new BinaryWriter(stream).Write(99);

            var values = ByteParser.ToObjects(new[] { BaseLibrary.Int, BaseLibrary.String, BaseLibrary.ByteArray }, stream.ToArray());

            Assert.Equal(99, values[0]);
            Assert.Equal(string.Empty, values[1]);
            Assert.Empty((byte[])values[2]);
            Assert.Equal(new object[] { 0f }, ByteParser.ToObjects(new[] { BaseLibrary.Float }, null));
        }

        [Fact]
        public void EmptyBytesAreRefusedAndAWrongValueNamesItsColumn()
        {
            Assert.False(new PriceItem().Init(new byte[0]));
            Assert.False(new PriceItem().Init(new object[0]));

            // "x" cannot become a Byte: the thrown Exception names index 1 with its type and
            // value, and wraps the InvalidCastException.
            var error = Assert.Throws<Exception>(() => ByteParser.ToByteArray(new[] { BaseLibrary.Int, BaseLibrary.Byte }, new object[] { 1, "x" }));
            Assert.Contains("description[1]=Byte, data[1]=x", error.Message);
            Assert.IsType<InvalidCastException>(error.InnerException);
        }
    }
}
