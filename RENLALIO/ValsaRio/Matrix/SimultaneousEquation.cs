namespace RENLALIO.ValsaRio.Matrix
{
	  /// <summary>
	  /// Implement Simultane Equation, not optimal to use large matrix
	  /// </summary>
	public class SimultaneousEquation{
	
		// [ dimension rows x (dimension+1) columns ]
		public double[,] coef;
		// matrix dimension
		protected int dimension;
	
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dimension">Dimension of the matrix</param>
		public SimultaneousEquation(int dimension){
			this.dimension = dimension;
			coef = new double[dimension,dimension+1];
			for(int i=0;i<dimension;i++){
				for(int j=0;j<dimension+1;j++)
					coef[i,j]=0;
			}
		}
	
		/// <summary>
		/// Get answer
		/// </summary>
		/// <param name="i">Answer val</param>
		/// <returns>Value answer</returns>
		public double getAnswer(int i){
			// After solve, the solution for unknown i is stored at coef[i,i+1].
			return coef[i,i+1];
		}
	
		/// <summary>
		/// Solve simultane equation, Not optimized for all matrix
		/// </summary>
		public void solve(){
			solve(dimension);
		}
	
		/// <summary>
		/// Solve
		/// </summary>
		/// <param name="k">Num to solve</param>
		private void solve(int k){ // 1<=k<-dimension
			if (k==1){
				if (coef[0,0]==0){
					coef[0,1]=0;
				}
				else {
					coef[0,1]=-coef[0,1]/coef[0,0];
				}
				return;
			}
			int i, j, n=-1, m;
			double q;
			for (i=0; i!=k; i++){
				if (coef[i,k-1]!=0){
					n=i;
				}
			}
			// Unknown k-1 appears in no equation, so it is set to 0 and the constants shift one
			// column left.
			if (n==-1){

				for (i=0;i<k-1;i++){
					coef[i,k-1]=coef[i,k];
				}

			solve(k-1);

			coef[k-1,k]=0;	
				
			 return;
		}
		else {
			if (n<k-1){
				
			
			for (j=0; j<k+1; j++){
				q=coef[n,j];
				coef[n,j]=coef[k-1,j];
				coef[k-1,j]=q;
				}
			}
			// Scales each row so the coefficient of unknown k-1 is 1.
			for (i=0; i<k; i++){
				if (coef[i,k-1]!=0){
					for (j=0; j < k+1; j++){
						if (j!=k-1) coef[i,j]=coef[i,j]/coef[i,k-1];
					}
				}
			}
			for (i=0; i<k-1;i++){
				if (coef[i,k-1]==0){
					coef[i,k-1]=coef[i,k];
				}
				else {
					for (j=0; j<k-1;j++){
						coef[i,j]=coef[i,j]-coef[k-1,j];
					}
					coef[i,k-1]=coef[i,k]-coef[k-1,k];
				}
			}
		solve(k-1);
		for (j=0;j<k-1;j++){
			coef[k-1,j]=coef[k-1,j]*coef[j,j+1];
			coef[k-1,k]=coef[k-1,k]+coef[k-1,j];
		}
		coef[k-1,k]=-coef[k-1,k];
		}
	}
	}
}
