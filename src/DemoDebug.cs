/*
 * Static helpers that format arrays and LogicEventArgs as text for debug output. Every element is
 * followed by its separator, including the last, so the int array {1, 2} gives "1, 2, ; " and the
 * jagged array {{1, 2}, {3}} gives "1, 2, \n3, \n". The event formatters list the argument count
 * and one line per argument, showing simple values and the type name of anything else.
 */
using UnityEngine;
using ru.evrevex.logic;
using System;

public class DemoDebug
{
    /// <summary>
    /// Rows end with a newline and there is no closing "; ", unlike the one-dimensional overloads.
    /// </summary>
    public static string DebugArray(string[][] resultArray)
    {
        string result = string.Empty;

        for (int i = 0; i < resultArray.Length; i++)
        {
            for (int j = 0; j < resultArray[i].Length; j++)
            {
                result += resultArray[i][j] + ", ";
            }
            result += "\n";
        }

        return result;
    }

    public static string DebugArray(int[][] resultArray)
    {
        string result = string.Empty;

        for (int i = 0; i < resultArray.Length; i++)
        {
            for (int j = 0; j < resultArray[i].Length; j++)
            {
                result += resultArray[i][j].ToString() + ", ";
            }
            result += "\n";
        }

        return result;
    }

    public static string DebugArray(float[][] resultArray)
    {
        string result = string.Empty;

        for (int i = 0; i < resultArray.Length; i++)
        {
            for (int j = 0; j < resultArray[i].Length; j++)
            {
                result += resultArray[i][j].ToString() + ", ";
            }
            result += "\n";
        }

        return result;
    }

    /// <summary>
    /// The separator defaults to ", " and is also appended after the last element, before the
    /// closing "; ".
    /// </summary>
    public static string DebugArray(string[] resultArray, string separator = ", ")
    {
        string result = string.Empty;

        for (int j = 0; j < resultArray.Length; j++)
        {
            result += resultArray[j] + separator;
        }

        return result + "; ";
    }

    public static string DebugArray(int[] resultArray)
    {
        string result = string.Empty;

        for (int j = 0; j < resultArray.Length; j++)
        {
            result += resultArray[j].ToString() + ", ";
        }

        return result + "; ";
    }

    public static string DebugArray(float[] resultArray)
    {
        string result = string.Empty;

        for (int j = 0; j < resultArray.Length; j++)
        {
            result += resultArray[j].ToString() + ", ";
        }

        return result + "; ";
    }

    public static string DebugArray(double[] resultArray)
    {
        string result = string.Empty;

        for (int j = 0; j < resultArray.Length; j++)
        {
            result += resultArray[j].ToString() + ", ";
        }

        return result + "; ";
    }

    public static string DebugArray(System.Object[] resultArray)
    {
        string result = string.Empty;

        for (int j = 0; j < resultArray.Length; j++)
        {
            result += resultArray[j].ToString() + ", ";
        }

        return result + "; ";
    }

	/// <summary>
	/// Upper-cases the event name and indents each argument line with a tab; for example "on_x"
	/// with [5] gives "ON_X:  args.Length: 1\n\t5\n".
	/// </summary>
	public static string ToStringEventGUI(LogicEventArgs args)
	{
		return args.EventName.ToUpper() + ": " + ToStringEventGUI(args.Args);
	}

	public static string ToStringEventGUI(System.Object[] args)
	{
		string msg = " args.Length: " + args.Length + "\n";
		
		foreach (var item in args)
		{
			msg += "\t" + GetData(item) + "\n";
		}
		
		return msg;	
	}

	/// <summary>
	/// Uses the same layout as the GUI version, but adds a banner, keeps the event name as is and
	/// does not indent the arguments.
	/// </summary>
	public static string ToStringEvent(LogicEventArgs args)
	{
		return "=================== OnGlobalEvent: \t" + args.EventName + " \t"  + ToStringEvent(args.Args);
    }

	public static string ToStringEvent(System.Object[] args)
	{
        string msg = " args.Length: " + args.Length + " ===================\n";
		
		foreach (var item in args)
		{
			msg += GetData(item) + "\n";
		}
		
		return msg;		
	}
	
	/// <summary>
	/// Prints the value only for the exact types int, bool, float, string and double, so a long or
	/// an enum shows only its type name; null gives "Object is null".
	/// </summary>
	private static string GetData(object obj)
	{
		if (obj == null)
		{
			return "Object is null";
		}
		
		if (obj.GetType() == typeof(System.Int32) || 
				obj.GetType() == typeof(System.Boolean) || 
				obj.GetType() == typeof(System.Single) || 
				obj.GetType() == typeof(System.String) || 
				obj.GetType() == typeof(System.Double)
				)
		{
			return Convert.ToString(obj); 
		}
		else
		{
			return obj.GetType().Name;
		}
	}

}
