// Stand-in for HrLibraryV1, the maker's HR library: the employee, position and department tables,
// written from what ItServiceV1 calls. The rows are the HR system's; the example and the tests put
// them in through these layers.
using System;
using System.ComponentModel.DataAnnotations;
using BssCoreV2.Data;
using HrLibraryV1.Model.Erp;

namespace HrLibraryV1.Model.Erp
{
    public class MasterEmp
    {
        [Key]
        public string NIK { get; set; }
        public string Nama { get; set; }
        public string KodeJB { get; set; }
        public string KodeDP { get; set; }
        public string KodeST { get; set; }
        public DateTime? TglLahir { get; set; }
    }

    public class MasterJabatan
    {
        [Key]
        public string KodeJB { get; set; }
        public string Nama { get; set; }
    }

    public class MasterDept
    {
        [Key]
        public string KodeDP { get; set; }
        public string Nama { get; set; }
    }
}

namespace HrLibraryV1.Layer
{
    public class EmployeeLayer : StandInLayer<MasterEmp> { }

    public class JabatanLayer : StandInLayer<MasterJabatan> { }

    public class DeptLayer : StandInLayer<MasterDept> { }
}
