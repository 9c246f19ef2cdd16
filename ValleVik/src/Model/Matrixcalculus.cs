/*
 * Declares Matrixcalculus, an internal class holding three private integer fields: QR_M, QR_N and
 * QR_MNmin.
 */
namespace ValleVik.Model
{
    class Matrixcalculus
    {
        int QR_M;
        int QR_N;
        int QR_MNmin;
    }
}
