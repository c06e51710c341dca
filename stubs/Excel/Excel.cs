// Stands in for the Excel namespace of Unity's bundled Excel.dll (ExcelDataReader 2.x), handing on to the ExcelDataReader package.
using System;
using System.Data;
using System.IO;
using System.Text;

namespace Excel
{
    /// <summary>Reads a workbook.</summary>
    public interface IExcelDataReader : IDisposable
    {
        /// <summary>Every sheet as a DataTable named after it; columns Column0..ColumnN-1, no header row.</summary>
        DataSet AsDataSet();
    }

    public static class ExcelReaderFactory
    {
        static ExcelReaderFactory()
        {
            // .xls files use legacy code pages that .NET only knows once this provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>A reader for a binary (.xls, BIFF) workbook.</summary>
        public static IExcelDataReader CreateBinaryReader(Stream fileStream)
        {
            return new BinaryReader(ExcelDataReader.ExcelReaderFactory.CreateBinaryReader(fileStream));
        }

        private sealed class BinaryReader : IExcelDataReader
        {
            private readonly ExcelDataReader.IExcelDataReader inner;

            public BinaryReader(ExcelDataReader.IExcelDataReader inner) { this.inner = inner; }

            // The ExcelDataReader package of this version has no AsDataSet (that is in
            // ExcelDataReader.DataSet), so the DataSet is built here from the reader's rows.
            public DataSet AsDataSet()
            {
                var dataSet = new DataSet();
                inner.Reset();
                do
                {
                    var table = new DataTable(inner.Name);
                    for (int i = 0; i < inner.FieldCount; i++)
                        table.Columns.Add("Column" + i, typeof(object));
                    while (inner.Read())
                    {
                        object[] values = new object[table.Columns.Count];
                        for (int i = 0; i < values.Length; i++)
                            values[i] = inner.GetValue(i) ?? DBNull.Value;
                        table.Rows.Add(values);
                    }
                    dataSet.Tables.Add(table);
                } while (inner.NextResult());
                return dataSet;
            }

            public void Dispose() { inner.Dispose(); }
        }
    }
}
