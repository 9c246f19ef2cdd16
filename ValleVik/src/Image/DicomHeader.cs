/*
 * Holds per-image header values and sets the order used to sort them. DicomHeaderComparer ranks
 * headers by series number, then gate number, slice start, slice location and finally instance
 * number. This groups headers by series and then by gate before the slice fields decide.
 * DicomHeader itself only stores fields, and its scale factor starts at 1.
 */
using System.Collections.Generic;

namespace ValleVik.Image
{
    public class DicomHeaderComparer : IComparer<DicomHeader> {
        public int Compare(DicomHeader x, DicomHeader y) {
            // Nulls sort after every header: a null x against a non-null y gives 1, and two nulls
            // count as equal.
            if(x==null){
                if(y==null) return 0;
                else return 1;
            } else if(y==null) return -1;
                      // Keys are checked in priority order, so a header in series 1 comes before
                      // one in series 2 whatever its gate or slice values.
                      if(x.series_nr<y.series_nr) return -1;
            else if(x.series_nr>y.series_nr) return 1;
                      if(x.gate_number<y.gate_number) return -1;
            else if(x.gate_number>y.gate_number) return 1;
                      if(x.slice_start<y.slice_start) return -1;
            else if(x.slice_start>y.slice_start) return 1;
                      if(x.slice_location<y.slice_location) return -1;
            else if(x.slice_location>y.slice_location) return 1;
                      if(x.instance_nr<y.instance_nr) return -1;
            else if(x.instance_nr>y.instance_nr) return 1;
                   // Only reached when all five keys match.
                   return 0;
        }
    }
    public class DicomHeader {
        public int instance_nr;
        public int slice_start;
        public float slice_location;
        public int gate_number;
        public int series_nr;
        public ImageModality modality;
        public AcquisitionType acquisitiontype;
        public bool signed;
        public int bytesperpixel;
        public double frame_start_time;
        public double frame_duration;
      
        public int width;
        public int height;
        public int planes;
        public int frames;

        public long stream_data_position;

        public string orientation="FFS";
        public float scalefactor=1;

        public override string ToString() {
            return("DicomHeader["
                   +"instance="+instance_nr+" "
                   +"scale="+scalefactor+" "
                   +"z_location="+slice_location+" "
                   +"width="+width+" "
                   +"height="+height+" "
                   +"planes="+planes+" "
                   +"frames="+frames+" "
                   +"pos="+stream_data_position
                   +"]"
                   );
        }
    }
}
