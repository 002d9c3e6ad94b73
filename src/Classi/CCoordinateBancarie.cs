/*
 * Plain holder for an Italian bank coordinate: ABI, CAB and account.
 */
namespace SolteDex.Classi
{
    public class CCoordinateBancarie
    {
        public string Abi { get; set; }
        public string Cab { get; set; }
        public string Conto { get; set; }
    }

    
}
