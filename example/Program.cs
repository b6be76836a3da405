/*
 * Encodes a text into an SAP codepage, prints the bytes in hex, decodes them back and prints the
 * text: dotnet run --project example -- <codepage> <text>
 */
using System;
using SAP.I18N.Rscp4n;

public static class Program
{
    public static int Main(String[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: <codepage> <text>");
            return 2;
        }
        SAPEncoding oEncoding = SAPEncoding.GetEncoding(int.Parse(args[0]), false);
        byte[] abOut = oEncoding.GetBytes(args[1]);
        Console.WriteLine(BitConverter.ToString(abOut).Replace('-', ' '));
        Console.WriteLine(oEncoding.GetString(abOut));
        return 0;
    }
}
