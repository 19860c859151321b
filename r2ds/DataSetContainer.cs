// The container of a patient's detail data sets that the RIS server hands on and takes back in one piece.
using System.Collections;
using System.Data;

namespace Velneto.RISr2.Datastore.WebReference
{
    public class DataSetContainer
    {
        // The detail data sets are properties: LabelsAndFormsButton picks the one whose type a save method takes.
        public PatientDetail patientDetail { get; set; }
        public PatientFolderDetail patientFolderDetail { get; set; }
        public OrderDetail orderDetail { get; set; }
        public VisitDetail visitDetail { get; set; }
        public SPSDetail spsDetail { get; set; }
        public PPSDetail ppsDetail { get; set; }
        public ReportDetail reportDetail { get; set; }
        public FindingDetail findingDetail { get; set; }
        public PathologyDetail pathologyDetail { get; set; }
        public ScanDocumentDetail scanDocumentDetail { get; set; }
        public ScanDocumentList scanDocumentList { get; set; }
        // untyped sets, kept as fields so that no save method is matched against a plain DataSet
        public DataSet dictationDetail, orderRules;

        /// <summary>The data sets in the fixed order ImportDataButton's name list relies on; missing ones are null.</summary>
        public ArrayList toDataSetArrayList()
        {
            return new ArrayList { patientDetail, patientFolderDetail, orderDetail, visitDetail, spsDetail, ppsDetail, reportDetail,
                findingDetail, pathologyDetail, dictationDetail, scanDocumentDetail, scanDocumentList, orderRules };
        }

        /// <summary>Sorts the given data sets into a container by their type (the untyped ones by their DataSetName).</summary>
        public static DataSetContainer fromArrayList(IEnumerable dataSets)
        {
            DataSetContainer c = new DataSetContainer();
            foreach (object o in dataSets)
            {
                switch (o)
                {
                    case PatientDetail d: c.patientDetail = d; break;
                    case PatientFolderDetail d: c.patientFolderDetail = d; break;
                    case OrderDetail d: c.orderDetail = d; break;
                    case VisitDetail d: c.visitDetail = d; break;
                    case SPSDetail d: c.spsDetail = d; break;
                    case PPSDetail d: c.ppsDetail = d; break;
                    case ReportDetail d: c.reportDetail = d; break;
                    case FindingDetail d: c.findingDetail = d; break;
                    case PathologyDetail d: c.pathologyDetail = d; break;
                    case ScanDocumentDetail d: c.scanDocumentDetail = d; break;
                    case ScanDocumentList d: c.scanDocumentList = d; break;
                    case DataSet d when string.Equals(d.DataSetName, "DictationDetail", System.StringComparison.OrdinalIgnoreCase): c.dictationDetail = d; break;
                    case DataSet d when string.Equals(d.DataSetName, "OrderRules", System.StringComparison.OrdinalIgnoreCase): c.orderRules = d; break;
                }
            }
            return c;
        }
    }
}
