// Stand-in for the MOM servers management service, which is not in this repository: sessions and
// one in-memory DataSet that every instance in the process shares.
using System;
using System.Collections;
using System.Data;
using System.IO;

namespace SelsaRo.AIF.MOM.MOMServersManagement
{
    public class MOMServersManagement : MarshalByRefObject, IMOMServersManagement
    {
        private static DataSet __oStore = new DataSet("MOMSM");
        private static Hashtable __oSessions = Hashtable.Synchronized(new Hashtable());

        static MOMServersManagement()
        {
            AddTable("MOMSrv", "MOMEntityID", "MOMName", "PubKey", "ExtendInfos", "Description");
            DataTable oClustering = AddTable("ClusteringSrv", "ServerID", "ServerName", "Address", "PrimarySrv", "ExtendInfos", "Description", "MOMEntityID");
            oClustering.Columns["PrimarySrv"].DataType = typeof(bool);
            oClustering.Columns["MOMEntityID"].DataType = typeof(int);
            // Rejects clustering servers of a missing MOM entity and deletes them with it.
            __oStore.Relations.Add(__oStore.Tables[0].Columns[0], oClustering.Columns["MOMEntityID"]);
        }

        /// <summary>Adds a table whose first column is an int key that the store numbers.</summary>
        private static DataTable AddTable(string sTable, string sKey, params string[] aColumns)
        {
            DataTable oTable = __oStore.Tables.Add(sTable);
            DataColumn oKey = oTable.Columns.Add(sKey, typeof(int));
            oKey.AutoIncrement = true;
            oKey.AutoIncrementSeed = 1;
            oTable.PrimaryKey = new DataColumn[] { oKey };
            foreach (string sColumn in aColumns)
            {
                oTable.Columns.Add(sColumn);
            }
            return oTable;
        }

        /// <summary>
        /// Runs fnWork for a known session and keeps its changes; on failure undoes them, records the
        /// message under sKey for that session and returns oFail.
        /// </summary>
        private static T Run<T>(string sSessionID, string sKey, T oFail, Func<T> fnWork)
        {
            lock (__oStore)
            {
                Hashtable oErrors = sSessionID == null ? null : (Hashtable)__oSessions[sSessionID];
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

        /// <summary>Replaces the fields of the row with key oID, or deletes it when aValues is null.</summary>
        private static bool Set(string sTable, object oID, object[] aValues)
        {
            DataRow oRow = __oStore.Tables[sTable].Rows.Find(oID);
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
            DataSet oResult = new DataSet(__oStore.DataSetName);
            DataTable oTable = __oStore.Tables[sTable].Clone();
            foreach (DataRow oRow in __oStore.Tables[sTable].Select(sFilter))
            {
                oTable.ImportRow(oRow);
            }
            oResult.Tables.Add(oTable);
            return oResult;
        }

        public string Login()
        {
            string sSessionID = Guid.NewGuid().ToString();
            __oSessions[sSessionID] = new Hashtable();
            return sSessionID;
        }

        public void Logout(string sSessionID)
        {
            __oSessions.Remove(sSessionID);
        }

        public string GetError(string sSessionID, string sKey)
        {
            return Run(sSessionID, "GetError", null, () => (string)((Hashtable)__oSessions[sSessionID])[sKey]);
        }

        public int AppendMOMSrv(string sMOMName, string sPubKey, string sExtendInfos, string sDescription, string sSessionID)
        {
            return Run(sSessionID, "AppendMOMSrv", -1, () => (int)__oStore.Tables["MOMSrv"].Rows.Add(null, sMOMName, sPubKey, sExtendInfos, sDescription)[0]);
        }

        public bool ModifyMOMSrv(int iMOMEntityID, string sMOMName, string sNewPubKey, string sExtendInfos, string sDes, string sSessionID)
        {
            return Run(sSessionID, "ModifyMOMSrv", false, () => Set("MOMSrv", iMOMEntityID, new object[] { null, sMOMName, sNewPubKey, sExtendInfos, sDes }));
        }

        public bool DeleteMOMSrv(int iMOMEntityID, string sSessionID)
        {
            return Run(sSessionID, "DeleteMOMSrv", false, () => Set("MOMSrv", iMOMEntityID, null));
        }

        public DataSet GetMOMSrvList(string sSessionID)
        {
            return Run(sSessionID, "GetMOMSrvList", null, () => Select("MOMSrv", null));
        }

        public int AppendClusteringSrv(string sServerName, string sAddress, bool bPrimarySrv, string sExtendInfos, string sDescription, int iMOMEntityID, string sSessionID)
        {
            return Run(sSessionID, "AppendClusteringSrv", -1, () => (int)__oStore.Tables["ClusteringSrv"].Rows.Add(null, sServerName, sAddress, bPrimarySrv, sExtendInfos, sDescription, iMOMEntityID)[0]);
        }

        public bool ModifyClusteringSrv(int iServerID, string sServerName, string sNewAddress, bool bPrimarySrv, string sExtendInfos, string sDes, string sSessionID)
        {
            return Run(sSessionID, "ModifyClusteringSrv", false, () => Set("ClusteringSrv", iServerID, new object[] { null, sServerName, sNewAddress, bPrimarySrv, sExtendInfos, sDes }));
        }

        public bool DeleteClusteringSrv(int iServerID, string sSessionID)
        {
            return Run(sSessionID, "DeleteClusteringSrv", false, () => Set("ClusteringSrv", iServerID, null));
        }

        public DataSet GetClusteringSrvList(int iMOMEntityID, string sSessionID)
        {
            return Run(sSessionID, "GetClusteringSrvList", null, () => Select("ClusteringSrv", "MOMEntityID = " + iMOMEntityID));
        }

        /// <summary>
        /// Applies the DiffGram of a list's changed DataSet: added rows get new keys from the store,
        /// modified rows replace their fields, deleted rows go. Returns the count of changed rows.
        /// </summary>
        public string UpdateChanges(string sXmlOperationData, string sSessionID)
        {
            return Run(sSessionID, "UpdateChanges", null, () =>
            {
                DataSet oChanges = __oStore.Clone();
                oChanges.EnforceConstraints = false;
                oChanges.ReadXml(new StringReader(sXmlOperationData), XmlReadMode.DiffGram);
                int iCount = 0;
                foreach (DataTable oTable in oChanges.Tables)
                {
                    foreach (DataRow oRow in oTable.Select(null, null, DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted))
                    {
                        iCount++;
                        if (oRow.RowState == DataRowState.Added)
                        {
                            object[] aValues = oRow.ItemArray;
                            aValues[0] = null;
                            __oStore.Tables[oTable.TableName].Rows.Add(aValues);
                        }
                        else
                        {
                            Set(oTable.TableName, oRow[0, DataRowVersion.Original], oRow.RowState == DataRowState.Deleted ? null : oRow.ItemArray);
                        }
                    }
                }
                return iCount.ToString();
            });
        }
    }
}
