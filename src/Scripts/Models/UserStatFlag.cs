namespace LORVAFEN.Models
{
}
