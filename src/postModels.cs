/*
 * Serializable shapes for the JSON replies decrypted in AgeSelectorScript: one customer id, and a
 * list of purchased books, each with the device ids registered to it.
 */
using System;


[Serializable]
public class userIdClass{
    public string id_customer;
}


[Serializable]
public class ProductsData {
    public ProductItem[] items;
}

[Serializable]
public class ProductItem {
    public string id_order_detail;
    public string id_product;
    public string isbn;
    public string book;
    public string expiration;
    public string quantity;
    public string[] devices;

    public override string ToString() {
        return string.Format("[id_order_detail={0}, id_product={1}, isbn={2}, book={3}, expiration={4}]", id_order_detail, id_product, isbn, book, expiration);
    }
}
