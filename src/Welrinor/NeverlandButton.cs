using System;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The map's bonus-mode button: opens the pre-roll popup, and shows its ticket, raised above the
    /// popup while the popup uses it.
    /// </summary>
    public class NeverlandButton : WelrinorButtonInteractable
    {
        private const int TICKET_ON_TOP_ORDER = 100;

        public NeverlandPreRollUI preRollUI;
        public GameObject ticket;
        public Canvas ticketCanvas;

        protected override void OnClick()
        {
            base.OnClick();
            preRollUI.RefNeverlandButton = this;
            preRollUI.Show();
        }

        public void UpdateTicketLayer(bool onTop)
        {
            UpdateTicketLayer(onTop, TICKET_ON_TOP_ORDER);
        }

        public void UpdateTicketLayer(bool onTop, int order)
        {
            ticket.SetActive(NItemManager.Ticket > 0 || onTop);
            ticketCanvas.sortingOrder = onTop ? order : 0;
        }

        /// <summary>
        /// The ticket flies to the destination, then returns to the button.
        /// </summary>
        public void FlyTicketToDestination(Transform destination, Action onReached)
        {
            Vector3 home = ticket.transform.position;
            ticket.SetActive(true);
            LeanTween.move(ticket, destination.position, 0.5f).setOnComplete(() =>
            {
                ticket.transform.position = home;
                ticket.SetActive(NItemManager.Ticket > 0);
                onReached();
            });
        }
    }
}
