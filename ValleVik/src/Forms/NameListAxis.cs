/*
 * Turns a list of names into the labels of a plot axis. GiveNameList must be called first to set
 * the names and the range. ResetInterval and NextInterval then step an index, and
 * GetTextOfCurrentInterval returns the name at that index.
 */
namespace ValleVik.Forms {
    public class NameListAxis : PlotAxis {
        private int interval;
        private string[] names;
        public void GiveNameList(string[] namelist) {
            names=namelist;
            this.min=0;
            this.max=namelist.Length+1;
        }
        public override double ResetInterval() {
            interval=0;
            return interval;
        }
        public override string GetTextOfCurrentInterval() {
            // Once the index passes the last name, this returns a marker text instead of throwing.
            if(interval>=names.Length) return "OVERFLOW";
            return names[interval];
        }
        public override double NextInterval() {
            interval++;
            return interval;
        }
        public override double GetPlace(double x) {
            // Each name sits in the middle of its place: with max 4, x=2 maps to 2.5/4.
            return (x+.5)/max;
        }
    }
}
