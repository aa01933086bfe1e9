using System;

namespace RENLALIO.ValsaRio.Matrix
{
	 /// <summary>
	/// implement Squared Matrix and operations
	/// </summary>
	public class SquareMatrix
	{
		public double[,] A;
	
		private int dimension;
	
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="A">Matrix</param>
		public SquareMatrix(double[,] A){
			this.A = A;
			dimension = A.GetLength(0);
		}
	
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dimension">Dimension of the matrix</param>
		public SquareMatrix(int dimension){
			this.dimension=dimension;
			A = new double[dimension,dimension];
			for(int i=0;i<dimension;i++){
				for(int j=0;j<dimension;j++){
					A[i,j]=0;
				}
			}
		}
	
		/// <summary>
		/// Get the inverse
		/// </summary>
		/// <returns>Matrix inverse</returns>
		public double[,] Inverse(){
			double[,] Ainv = new double[dimension,dimension];
			// Cofactor expansion takes factorial time, so large matrices are slow.
			double det = Determinant(A);
			// A singular matrix gives null instead of an inverse.
			if (det==0) {
				return null;
			} else {
				for(int i = 0; i < dimension; i++){
					for(int j = 0; j < dimension; j++){
						double[,] Atemp = new double[(dimension-1),(dimension-1)];
						int ki;
						int kj;
						for(int a1=0;a1<dimension-1;a1++){
							if(a1 < j) ki = a1; else ki = a1 + 1;
							for(int a2=0;a2 < dimension-1;a2++){
								if(a2 < i) kj = a2; else kj = a2 + 1;
								Atemp[a2,a1] = A[kj,ki];        
							}
						}
						int pwr = (i+1) + (j+1);
						double po;
						// Sign of the cofactor is +1 when i+j is even, -1 when it is odd.
						if(Math.Round((double) pwr / 2) == (double) pwr / 2) po = 1; else po = -1;
							Ainv[j,i] = ((Determinant(Atemp)* po) / det);
					}
				}
				return Ainv;
			}
		}
	
		/// <summary>
		/// Get the matrix determinant
		/// </summary>
		/// <returns>Determinat</returns>
		public double Determinant(){
			return Determinant(this.A);
		}
	
		/// <summary>
		/// Calculate recursive determinant
		/// </summary>
		/// <param name="A">Calculate the determinant of the matrix</param>
		/// <returns>Determinant</returns>
		private double Determinant(double[,] A){
			int n = A.GetLength(0);
			if (n == 1){
				return A[0,0];
			} else {
				double det=0;
				int sign=1;
				for (int j = 0; j < n; j++){
					// Zero entries of the first row are skipped since they add nothing.
					if (A[0,j]!=0){
					double[,] SmA = new double[n-1,n-1];
					int kj;
					for (int j1 = 0; j1 < n - 1; j1++){
						if(j1 < j) {
							kj = j1;
						} else {
							kj = j1 + 1;
						}
						for (int j2 = 0; j2 < n - 1; j2++){
							SmA[j2,j1] = A[j2+1,kj];
						}
					}
					det = det + A[0,j] * sign * Determinant(SmA);
				}
				sign=-sign;
			}
				return det;
		}
	}
	}
}
