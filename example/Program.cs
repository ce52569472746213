// Does the Delphi client's part: creates KBiTipOc as the COM host would and drives it only
// through IKBiTipOc and Midas.IAppServer. Arguments: host, port, user, password.
using System;
using KBiTipOcBD;

/// <summary>
/// Returns 1 if ProgramLogin gives a nonzero code and 0 once every call has run; with fewer than
/// four arguments the first use of args throws.
/// </summary>
class Program
{
    static int Main(string[] args)
    {
        KBiTipOc kbi = new KBiTipOc();
        IKBiTipOc servidor = kbi;
        Midas.IAppServer appServer = kbi;
        object dataOut;
        string error;

        servidor.Set_Appserver(args[0], args[1]);
        int resultado = servidor.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
        Console.WriteLine("ProgramLogin: {0} {1}", resultado, error);
        if (resultado != 0)
            return 1;

        servidor.AsignaEmpresa(new object[] { "01" });
        Console.WriteLine("AsignaEmpresa: 01");
        Console.WriteLine("BuscarFechaServidor: {0}", servidor.BuscarFechaServidor());

        int errorCount, recsOut;
        object param = DBNull.Value, owner = "";
        // Against the stub server this stores the three bytes under Salidas, which AS_GetRecords
        // below needs: the stub faults for a provider it holds no packet for.
        object resultadoApply = appServer.AS_ApplyUpdates("Salidas", new byte[] { 1, 2, 3 }, 0, out errorCount, ref owner);
        // DBNull prints as an empty string, so it is written by name; the tests expect a null
        // server result to arrive as DBNull.
        Console.WriteLine("AS_ApplyUpdates: {0}, ErrorCount {1}", resultadoApply is DBNull ? "DBNull" : resultadoApply, errorCount);
        Console.WriteLine("AS_GetProviderNames: {0}", appServer.AS_GetProviderNames());
        // The cast needs the packet back as a byte array; against the stub it is the 01-02-03
        // packet stored above, with RecsOut 1.
        byte[] paquete = (byte[])appServer.AS_GetRecords("Salidas", -1, out recsOut, 0, null, ref param, ref owner);
        Console.WriteLine("AS_GetRecords: {0}, RecsOut {1}", BitConverter.ToString(paquete), recsOut);
        // The stub sets OwnerData to the command text, which the next line prints.
        appServer.AS_Execute("Salidas", "select * from salidas", ref param, ref owner);
        Console.WriteLine("AS_Execute: OwnerData {0}", owner);

        resultado = servidor.Generic(new object[] { "consulta", 1 }, out dataOut);
        Console.WriteLine("Generic: {0} {1}", resultado, string.Join(", ", (object[])dataOut));
        resultado = servidor.EjecutarSQL(new object[] { "update salidas set estado = 1" }, out dataOut, out error);
        Console.WriteLine("EjecutarSQL: {0} {1} {2}", resultado, string.Join(", ", (object[])dataOut), error);
        // The stub prefixes each program code with args[2] and a slash, giving user/KBiTipOc and
        // user/KBiSalid.
        servidor.BuscarPathProgramaArreglo(new object[] { "KBiTipOc", "KBiSalid" }, "", "A", args[2], out dataOut);
        Console.WriteLine("BuscarPathProgramaArreglo: {0}", string.Join(", ", (object[])dataOut));
        // The stub returns the array length, 3 here.
        Console.WriteLine("GenerarRMT: {0}", servidor.GenerarRMT(new object[] { "r1", "r2", "r3" }));
        servidor.ActualizarSalidas("KBiTipOc");
        Console.WriteLine("ActualizarSalidas: KBiTipOc");

        kbi.Dispose();
        return 0;
    }
}
