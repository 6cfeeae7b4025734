/*
 * Plain record of id, order_id and service_url strings.
 */
namespace ServerData
{
    public class LinePaymentTicket
    {
        public string id;
        public string order_id;
        public string service_url;
        public LinePaymentTicket()
        {
        }

    }

}
