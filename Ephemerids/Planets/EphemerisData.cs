/*
 * Gathers lists of three record types into one container object: three lists of MainBin,
 * twenty-one of FigurBin and twelve of PlanPerBin. Each list is a public field with no
 * initializer, so it holds null until other code assigns it.
 */
namespace Ephemerids.Planets
{
    using System.Collections.Generic;


    public partial class EphemerisData
    {
        /// <summary>
        /// The MainBin lists are told apart by the ordinals First, Second and Third rather than by
        /// numbers.
        /// </summary>
        public List<MainBin> MainBlocksFirst;
        public List<MainBin> MainBlocksSecond;
        public List<MainBin> MainBlocksThird;
        /// <summary>
        /// The FigurBin suffixes run 4 to 9 and then 22 to 36.
        /// </summary>
        public List<FigurBin> FigureBlocks4;
        public List<FigurBin> FigureBlocks5;
        public List<FigurBin> FigureBlocks6;
        public List<FigurBin> FigureBlocks7;
        public List<FigurBin> FigureBlocks8;
        public List<FigurBin> FigureBlocks9;
        public List<FigurBin> FigureBlocks22;
        public List<FigurBin> FigureBlocks23;
        public List<FigurBin> FigureBlocks24;
        public List<FigurBin> FigureBlocks25;
        public List<FigurBin> FigureBlocks26;
        public List<FigurBin> FigureBlocks27;
        public List<FigurBin> FigureBlocks28;
        public List<FigurBin> FigureBlocks29;
        public List<FigurBin> FigureBlocks30;
        public List<FigurBin> FigureBlocks31;
        public List<FigurBin> FigureBlocks32;
        public List<FigurBin> FigureBlocks33;
        public List<FigurBin> FigureBlocks34;
        public List<FigurBin> FigureBlocks35;
        public List<FigurBin> FigureBlocks36;
        /// <summary>
        /// The PlanPerBin suffixes 10 to 21 fill the gap in the FigurBin numbering, so each number
        /// from 4 to 36 names exactly one list.
        /// </summary>
        public List<PlanPerBin> PlanetPeriodBlocks10;
        public List<PlanPerBin> PlanetPeriodBlocks11;
        public List<PlanPerBin> PlanetPeriodBlocks12;
        public List<PlanPerBin> PlanetPeriodBlocks13;
        public List<PlanPerBin> PlanetPeriodBlocks14;
        public List<PlanPerBin> PlanetPeriodBlocks15;
        public List<PlanPerBin> PlanetPeriodBlocks16;
        public List<PlanPerBin> PlanetPeriodBlocks17;
        public List<PlanPerBin> PlanetPeriodBlocks18;
        public List<PlanPerBin> PlanetPeriodBlocks19;
        public List<PlanPerBin> PlanetPeriodBlocks20;
        public List<PlanPerBin> PlanetPeriodBlocks21;

    }
}
