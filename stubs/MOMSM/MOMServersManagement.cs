// Stand-in for the MOM servers management service: sessions and one in-memory DataSet per process.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Web.Services;

namespace SelsaRo.AIF.MOM.MOMServersManagement
{
    public class MOMServersManagement : MarshalByRefObject, IMOMServersManagement
    {
        private static DataSet __oStore = new DataSet();
        private static Hashtable __oSessions = Hashtable.Synchronized(new Hashtable());

        static MOMServersManagement()
        {
            DataTable oMOM = AddTable("MOMSrv", "MOMEntityID", "MOMName", "PubKey", "ExtendInfos", "Description");
            DataTable oClustering = AddTable("ClusteringSrv", "ServerID", "ServerName", "Address", "PrimarySrv", "ExtendInfos", "Description", "MOMEntityID");
            oClustering.Columns["PrimarySrv"].DataType = typeof(bool);
            oClustering.Columns["MOMEntityID"].DataType = typeof(int);
            // Refuses clustering servers of a missing MOM entity and deletes them with it.
            __oStore.Relations.Add(oMOM.Columns[0], oClustering.Columns["MOMEntityID"]);
        }

        private static DataTable AddTable(string sTable, string sKey, params string[] aColumns)
        {
            DataTable oTable = __oStore.Tables.Add(sTable);
            DataColumn oKey = oTable.Columns.Add(sKey, typeof(int));
            oKey.AutoIncrement = true;
            oTable.PrimaryKey = new DataColumn[] { oKey };
            foreach (string sColumn in aColumns)
            {
                oTable.Columns.Add(sColumn);
            }
            return oTable;
        }

        /// <summary>Runs fnWork for a known session; on failure undoes it and records the error.</summary>
        private static T Run<T>(string sSessionID, T oFail, Func<T> fnWork, [CallerMemberName] string sKey = null)
        {
            lock (__oStore)
            {
                Hashtable oErrors = (Hashtable)__oSessions[sSessionID ?? ""];
                if (oErrors == null)
                {
                    return oFail;
                }
                try
                {
                    T oResult = fnWork();
                    __oStore.AcceptChanges();
                    return oResult;
                }
                catch (Exception ex)
                {
                    __oStore.RejectChanges();
                    oErrors[sKey] = ex.Message;
                    return oFail;
                }
            }
        }

        /// <summary>Adds (oID null), replaces or (aValues null) deletes a row.</summary>
        private static object Set(string sTable, object oID, params object[] aValues)
        {
            DataRowCollection oRows = __oStore.Tables[sTable].Rows;
            if (oID == null)
            {
                aValues[0] = null;
                return oRows.Add(aValues)[0];
            }
            DataRow oRow = oRows.Find(oID);
            if (oRow == null)
            {
                throw new Exception(sTable + " " + oID + " does not exist");
            }
            if (aValues == null)
            {
                oRow.Delete();
            }
            else
            {
                oRow.ItemArray = aValues;
            }
            return true;
        }

        private static DataSet Select(string sTable, string sFilter)
        {
            DataSet oResult = new DataSet();
            oResult.Merge(__oStore.Tables[sTable].Clone());
            oResult.Merge(__oStore.Tables[sTable].Select(sFilter));
            return oResult;
        }

        [WebMethod]
        public string Login()
        {
            string sSessionID = Guid.NewGuid().ToString();
            __oSessions[sSessionID] = new Hashtable();
            return sSessionID;
        }

        [WebMethod]
        public void Logout(string sSessionID)
        {
            __oSessions.Remove(sSessionID);
        }

        [WebMethod]
        public string GetError(string sSessionID, string sKey)
        {
            return Run(sSessionID, null, () => (string)((Hashtable)__oSessions[sSessionID])[sKey]);
        }

        [WebMethod]
        public int AppendMOMSrv(string sMOMName, string sPubKey, string sExtendInfos, string sDescription, string sSessionID)
        {
            return Run(sSessionID, -1, () => (int)Set("MOMSrv", null, null, sMOMName, sPubKey, sExtendInfos, sDescription));
        }

        [WebMethod]
        public bool ModifyMOMSrv(int iMOMEntityID, string sMOMName, string sNewPubKey, string sExtendInfos, string sDes, string sSessionID)
        {
            return Run(sSessionID, false, () => (bool)Set("MOMSrv", iMOMEntityID, null, sMOMName, sNewPubKey, sExtendInfos, sDes));
        }

        [WebMethod]
        public bool DeleteMOMSrv(int iMOMEntityID, string sSessionID)
        {
            return Run(sSessionID, false, () => (bool)Set("MOMSrv", iMOMEntityID, null));
        }

        [WebMethod]
        public DataSet GetMOMSrvList(string sSessionID)
        {
            return Run(sSessionID, null, () => Select("MOMSrv", null));
        }

        [WebMethod]
        public int AppendClusteringSrv(string sServerName, string sAddress, bool bPrimarySrv, string sExtendInfos, string sDescription, int iMOMEntityID, string sSessionID)
        {
            return Run(sSessionID, -1, () => (int)Set("ClusteringSrv", null, null, sServerName, sAddress, bPrimarySrv, sExtendInfos, sDescription, iMOMEntityID));
        }

        [WebMethod]
        public bool ModifyClusteringSrv(int iServerID, string sServerName, string sNewAddress, bool bPrimarySrv, string sExtendInfos, string sDes, string sSessionID)
        {
            return Run(sSessionID, false, () => (bool)Set("ClusteringSrv", iServerID, null, sServerName, sNewAddress, bPrimarySrv, sExtendInfos, sDes));
        }

        [WebMethod]
        public bool DeleteClusteringSrv(int iServerID, string sSessionID)
        {
            return Run(sSessionID, false, () => (bool)Set("ClusteringSrv", iServerID, null));
        }

        [WebMethod]
        public DataSet GetClusteringSrvList(int iMOMEntityID, string sSessionID)
        {
            return Run(sSessionID, null, () => Select("ClusteringSrv", "MOMEntityID = " + iMOMEntityID));
        }

        /// <summary>Applies the DiffGram of a list's changes in one go and counts the rows.</summary>
        [WebMethod]
        public string UpdateChanges(string sXmlOperationData, string sSessionID)
        {
            return Run(sSessionID, null, () =>
            {
                DataSet oChanges = __oStore.Clone();
                oChanges.EnforceConstraints = false;
                oChanges.ReadXml(new StringReader(sXmlOperationData), XmlReadMode.DiffGram);
                int iCount = 0;
                foreach (DataTable oTable in oChanges.Tables)
                {
                    foreach (DataRow oRow in oTable.Select(null, null, DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted))
                    {
                        object oID = oRow.RowState == DataRowState.Added ? null : oRow[0, DataRowVersion.Original];
                        Set(oTable.TableName, oID, oRow.RowState == DataRowState.Deleted ? null : oRow.ItemArray);
                        iCount++;
                    }
                }
                return iCount.ToString();
            });
        }
    }
}
