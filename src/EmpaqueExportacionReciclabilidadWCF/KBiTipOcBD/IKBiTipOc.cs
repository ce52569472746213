/*
 * Declares the COM-visible set of operations that KBiTipOc implements; each one forwards to the
 * matching WCF service call.
 */
using System;
using System.Runtime.InteropServices;


namespace KBiTipOcBD
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable interface identity, so changing it breaks clients
    /// already bound to it.
    /// </summary>
    [ComVisible(true)]
    [Guid("5BB6B3BB-B2B8-4980-B5F7-C5A26598225B")]
    public interface IKBiTipOc
    {
        void Set_Appserver(string host, string port);
        Int32 ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError);
        Int32 Generic(Object pDataIN, out Object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        Int32 GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        Int32 EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
