using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Parses a table exported from Excel as tab-separated text. The first line holds the column
/// names; every other non-empty line is one row. Cells are read by column name, and an empty or
/// missing cell reads as 0 or an empty string.
/// </summary>
public class ExcelTabText
{
	public class TableRow
	{
		private Dictionary<string, string> m_cells = new Dictionary<string, string>();

		public TableRow(string[] header, string[] cells)
		{
			for (int i = 0; i < header.Length; i++)
			{
				m_cells[header[i]] = i < cells.Length ? cells[i].Trim() : string.Empty;
			}
		}

		public bool IsNullOrEmptyValue(string columnName)
		{
			return string.IsNullOrEmpty(GetString(columnName));
		}

		public string GetString(string columnName)
		{
			string value = null;
			if (m_cells.TryGetValue(columnName, out value))
			{
				return value;
			}
			return string.Empty;
		}

		public string GetStringToLower(string columnName)
		{
			return GetString(columnName).ToLower();
		}

		public long GetLong(string columnName)
		{
			if (IsNullOrEmptyValue(columnName))
			{
				return 0L;
			}
			return long.Parse(GetString(columnName), CultureInfo.InvariantCulture);
		}

		public int GetInt(string columnName)
		{
			if (IsNullOrEmptyValue(columnName))
			{
				return 0;
			}
			return int.Parse(GetString(columnName), CultureInfo.InvariantCulture);
		}

		public float GetFloat(string columnName)
		{
			if (IsNullOrEmptyValue(columnName))
			{
				return 0f;
			}
			return float.Parse(GetString(columnName), CultureInfo.InvariantCulture);
		}
	}

	public static List<TableRow> Serialize(string tabText)
	{
		List<TableRow> rows = new List<TableRow>();
		if (string.IsNullOrEmpty(tabText))
		{
			return rows;
		}

		string[] lines = tabText.Replace("\r\n", "\n").Split('\n');
		string[] header = null;
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].Trim().Length == 0)
			{
				continue;
			}

			string[] cells = lines[i].Split('\t');
			if (header == null)
			{
				header = cells;
				for (int j = 0; j < header.Length; j++)
				{
					header[j] = header[j].Trim();
				}
				continue;
			}

			rows.Add(new TableRow(header, cells));
		}
		return rows;
	}
}
