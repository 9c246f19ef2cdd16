/*
 * Scores parameter vectors for a model against measured data. Each method runs the model's
 * Simulate with the parameters and turns the residuals against the stored data into a sum of
 * squares, either unweighted or weighted.
 */
namespace ValleVik.Model
{
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(ValleVik.Model.Ifile))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class Fit
    {
        private Model model;
	    private Vector data;
	    private Vector weights;
        #region COnfiguration
        public Fit(Model m, Vector d)
	    {
		    // The simulated output must have one entry per data sample, or the residual
		    // subtraction would not line up.
		    if(m.Samples!=d.Dim)
                throw new FitException("Data and model sample counts inequal");
		    model=m;
		    data=new Vector(d);
		    // Without given weights, every sample gets weight 1.
		    weights = Vector.Fill(d.Dim, 1);
	    }
	    public Fit(Model m, Vector d, Vector w)
	    {
		    if(m.Samples!=d.Dim || w.Dim!=d.Dim)
                throw new FitException("Data, weight and model sample counts inequal");
		    model=m;
		    data=new Vector(d);
		    weights=new Vector(w);
        }
        #endregion

	    public double SumOfSq(Vector parameters)
	    {
		    Vector res=model.Simulate(parameters);
		    Vector d=res-data;			
		    return Vector.Dot(d,d);
	    }
	    public double WSumOfSq(Vector parameters)
	    {
		    Vector res=model.Simulate(parameters);
		    // The residuals are combined with the weights through Vector's * operator before
		    // SqNorm is taken.
		    Vector d=(res-data)*weights;			
		    return Vector.SqNorm(d);
	    }
    }

}
