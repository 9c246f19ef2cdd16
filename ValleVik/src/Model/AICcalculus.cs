/*
 * Sums each weight times its model's 1-based index, giving a weighted average model number.
 */
namespace ValleVik.Model
{
    class AICcalculus
    {
        public static double aicModelAverage(double[] Weights, int NumberOfModels)
        {
            int i;
            double returnAicModelAverage = default(double);
            // A count below one or null weights gives 0; Weights needs at least NumberOfModels
            // entries.
            if (NumberOfModels < 1 | Weights == null)
            {
                return 0;
            }
            i = 0;
            returnAicModelAverage = 0;
            while (i < NumberOfModels)
            {
                // Weights {0.2, 0.8} give 0.2*1 + 0.8*2 = 1.8.
                returnAicModelAverage += Weights[i] * (i + 1);
                i += 1;
            }
            return returnAicModelAverage;
        }
    }
}
